/*
 * Wraps a Vectrosity VectorLine drawn in 3D, built from a point list, a mesh wireframe or an
 * end-capped spline. PrepareLines and PrepareEndCap3d build the line and then call Prepare.
 * Prepare binds the camera object named "2D Camera", parents the line object under target and
 * draws it. PrepareMesh builds a wireframe but does not call Prepare. Material, layer and name
 * setters only store values for the next build, while setWidth and the Refresh methods change an
 * existing line. Update and LateUpdate can move the line object to newPosition every frame, and
 * Update disables the component once a mesh-based line has lost its object.
 */
using UnityEngine;
using Vectrosity;

public class VectrosityMesh : MonoBehaviour{
	
	/// <summary>
	/// Prepare needs a GameObject with this name, carrying a Camera, to exist in the scene.
	/// </summary>
	private const string mainCameraName = "2D Camera";
	private const string defaultMaterialPath = "Temp/Default_Vectrosity_mat";
	private const string defaultTransparentTexture = "Temp/Default_TransparentTexture";

	public VectorLine line;
	public Transform target;
	public Mesh mesh;
	/// <summary>
	/// After PrepareLines this holds the closed point list, including the added closing points.
	/// </summary>
	public Vector3[] lines;
	private Color[] colors;

	public Material lineMaterial;
	public float width = 3.0f;
	
	public Transform transformObject;
	private Quaternion newRotation;
	private Vector3 newPosition = Vector3.zero;

	public bool displaceOnUpdate;
	public bool displaceOnLateUpdate;
	public bool useDraw3D = true;
	/// <summary>
	/// When null or empty, PrepareLines sets it to "_VectorLines" and PrepareMesh sets it to
	/// "_VectorMesh".
	/// </summary>
	string objectName;
	public LineType lineType;
	public Joins joinsType = Joins.Weld;
	public string layerName = string.Empty;
	/// <summary>
	/// Both fields stay false here, so Prepare turns off shadow receiving and shadow casting on the
	/// line renderer.
	/// </summary>
	private bool receiveShadows;
	private bool castShadows;

	void Awake(){
	}
	
	////////////////////////////////////
	/// START LINES 
	////////////////////////////////////

	public void PrepareLines(Vector3[] _lines = null, Color[] _colors = null)
	{
		// Falls back to the stored points. With neither passed nor stored points, nothing is
		// built.
		if(_lines == null){
			if(lines != null){
				_lines = lines;
			}else{
				return;
			}
		}
		
		// add closing polygone line
		if(_lines.Length%2 != 0){
			// An odd count gets the first point appended, so P0..P4 (5 points) become P0..P4,P0 (6
			// points).
			Vector3[] linesPoints = new Vector3[_lines.Length+1];
			for(int i=0;i<_lines.Length;i++){
				linesPoints[i] = _lines[i];
			}
			linesPoints[linesPoints.Length-1] = _lines[0];
			
			_lines = linesPoints;
		}
		else{
			// An even count gets the last point repeated and then the first appended, so P0..P3
			// becomes P0..P3,P3,P0. The closing pair P3 to P0 becomes its own segment and the
			// count stays even.
			Vector3[] linesPoints = new Vector3[_lines.Length+2];
			for(int i=0;i<_lines.Length;i++){
				linesPoints[i] = _lines[i];
			}
			linesPoints[linesPoints.Length-2] = linesPoints[linesPoints.Length-3];
			linesPoints[linesPoints.Length-1] = _lines[0];
			
			_lines = linesPoints;
		}
		
		// setting lines positions
		if(_lines != null){
			lines = _lines;
		}
		
		if(lineMaterial == null)
		{
			lineMaterial = (Resources.Load(defaultMaterialPath) as Material);
		}
		
		if(target == null)
		{
			target = transform;
		}
		if(transformObject == null)
		{
			transformObject = transform;
		}

		if(_colors == null)
		{
			if(lineType == LineType.Continuous)
			{
				// One colour per segment: continuous lines have points minus one segments and
				// discrete lines have points divided by two. For example, 6 points give 5 or 3
				// white colours.
				_colors = new Color[_lines.Length-1];
			}else{
				_colors = new Color[_lines.Length/2];
			}
			
			for(int i = 0; i<_colors.Length; i++)
			{
				_colors[i] = Color.white;
			}
		}
		
		colors = _colors;
		
		
		//create object
		if(objectName == null || objectName == string.Empty)
		{
			objectName = objectName + "_VectorLines";
		}

		line = new VectorLine(objectName, lines, colors, lineMaterial, width, lineType, joinsType);
		line.maxWeldDistance = 50;
		
		// Prepare parents the new line and draws it straight away.
		Prepare();
	}
	
	////////////////////////////////////
	/// START MESH LINES
	////////////////////////////////////
	public void PrepareMesh(Mesh _mesh = null)
	{
		// A passed mesh replaces the stored one. With neither, the method returns without
		// building.
		if(_mesh != null)
		{
			mesh = _mesh;
		}
		
		if(mesh == null){
			return;
		}
		
		if(lineMaterial == null)
		{
			lineMaterial = (Resources.Load(defaultMaterialPath) as Material);
		}
		
		if(target == null)
		{
			target = transform;
		}
		if(transformObject == null)
		{
			transformObject = transform;
		}
		
		
		//create object
		if(objectName == null || objectName == string.Empty)
		{
			objectName = objectName + "_VectorMesh";
		}
		
		
		// Created with two placeholder points. MakeWireframe then builds the line from the mesh.
		line = new VectorLine(objectName, new Vector3[2], lineMaterial, width, lineType, joinsType);
		// Prepare is not called here, so parenting, layer and the first draw are left to the
		// caller.
		line.MakeWireframe(mesh);
	}
	

	public VectorLine PrepareEndCap3d(string _objectName, Vector3[] splinePoints, EndCap _endCap, Material _lineMaterial, float _offset, Texture2D _frontTex = null, Texture2D _backTex = null, Vector3[] _segments = null, float _width = 1.0f, LineType _lineType = LineType.Continuous, Joins _joins = Joins.Weld, GameObject _parent = null)
	{
		//prepare material
		
		lineMaterial = _lineMaterial;
		
		
		//create object
		objectName = _objectName;
		width = _width;

		if(target == null)
		{
			target = transform;
		}
		// target always ends up as _parent's transform, which overrides the fallback above, so
		// _parent must be supplied.
		target = _parent.transform;
		
		if(transformObject == null)
		{
			transformObject = transform;
		}


		// A missing front texture is replaced by the default transparent texture from Resources.
		if(_frontTex == null){
			_frontTex = (Resources.Load(defaultTransparentTexture) as Texture2D);
		}
		
		// Without a back texture, the cap is forced to EndCap.Front whatever was passed in.
		if(_backTex == null){
			_endCap = EndCap.Front;
			// The cap is registered under objectName, the same name RefreshEndCap3d later assigns
			// to line.endCap.
			VectorLine.SetEndCap(objectName, _endCap, lineMaterial, _offset, _frontTex);
		}else{
			VectorLine.SetEndCap(objectName, _endCap, lineMaterial, _offset, _frontTex, _backTex);
		}

	
		line = new VectorLine(_objectName, _segments, lineMaterial, width, _lineType, _joins);
		
		// The spline points are set before Prepare draws the line.
		line.MakeSpline(splinePoints);
		
		
		Prepare();

		return line;
	}

	//REFRESH LINS
	public bool RefreshLines(int _width)
	{
		// Redraws only when the requested width differs from the line's width, and returns true
		// only in that case.
		if(line != null && line.vectorObject != null){
			if(line.lineWidth != _width){
				setWidth(_width);
				line.Draw3D();
				return true;
			}
		}
		return false;
	}

	//REFRESH ENDCAP3D
	public void RefreshEndCap3d(Vector3[] splinePoints, bool _collider, int _width)
	{
		if(line == null)
		{
			return;
		}
		// With fewer than two spline points, the line is left unchanged.
		if(splinePoints.Length < 2){
			return;
		}

		setEndCap3dWidth(_width);

		// Reattaches the cap registered by PrepareEndCap3d under objectName before the spline is
		// rebuilt and redrawn.
		line.endCap = objectName;
		line.continuousTexture = true;
		line.collider = _collider;
		line.MakeSpline(splinePoints);
		line.Draw3D();
	}

	// SetEndCap3dWidth
	public void setEndCap3dWidth(int _width){
		if (line == null)
			return;
		width = _width;
		line.lineWidth = width;
	}
	

	//prepare meshLines
	public void Prepare()
	{
		// Every call rebinds Vectrosity's 3D camera to the object named in mainCameraName.
		VectorLine.SetCamera3D(GameObject.Find(mainCameraName).GetComponent<Camera>());
		VectorManager.useDraw3D = useDraw3D;
		
		// Renderer settings, parenting and layer are applied only when the line already has its
		// object.
		if(line.vectorObject != null)
		{
			line.vectorObject.GetComponent<Renderer>().receiveShadows = receiveShadows;
			line.vectorObject.GetComponent<Renderer>().shadowCastingMode = castShadows ? UnityEngine.Rendering.ShadowCastingMode.On : UnityEngine.Rendering.ShadowCastingMode.Off;
			line.vectorObject.transform.parent = target;
			// Local scale is reset to one after reparenting under target.
			line.vectorObject.transform.localScale = Vector3.one;
			
			if(layerName != string.Empty)
			{
				line.vectorObject.layer = LayerMask.NameToLayer(layerName);
				// vectorLayer3D is a static VectorLine setting, so this also sets the layer used
				// for other 3D vector lines.
				VectorLine.vectorLayer3D = line.vectorObject.layer;
			}
		}
		// The line is drawn through target's transform.
		line.drawTransform = target;
		line.Draw3D();
		
		if(displaceOnUpdate || displaceOnLateUpdate)
		{
			// Moves the object to newPosition at once when either per-frame move is enabled.
			Displace(true);
		}
	}
	
	// Update mesh lines
	void Update () 
	{
		// stop if no mesh 
		if (mesh == null) {
			// Instances without a mesh return here, so displaceOnUpdate has no effect for them.
			// Only LateUpdate's move applies.
			return;
		}
		// If the line or its object is gone, automatic 3D drawing is stopped and the component is
		// disabled, which stops both Update and LateUpdate.
		if(line == null || line.vectorObject == null){
			if(line != null){
				line.StopDrawing3DAuto();
			}
			enabled = false;
			return;
		}
		if(displaceOnUpdate)
		{
			Displace(false);
		}
	}
	
	void LateUpdate()
	{
		if(displaceOnLateUpdate)
		{
			Displace(false);
		}
	}
	
	// destroy Mesh Lines
	public void Destroy()
	{
		// delete line 
		if (line != null) {
			// Passed by ref, so Vectrosity can clear the field as well as destroying the line.
			VectorLine.Destroy (ref line);
		}
	}
	
	public void Displace(bool scale)
	{
		// Moves the line object to newPosition, in world space, whenever its local position
		// differs from it.
		if(line.vectorObject.transform.localPosition != newPosition){
			line.vectorObject.transform.position = newPosition;
		}
	}  
		
	public void setLayer(string _layerName){
		// Only stored. It takes effect at the next Prepare call that finds a line object.
		layerName = _layerName;
	}

	public void setName(string _newName){
		// Stored for the next build, and also applied to an existing line object.
		objectName = _newName;
		if(line != null && line.vectorObject != null){
			line.vectorObject.transform.name = _newName;
		}
	}
	
	public void setMaterial(string _materialFileName){
		Object res = Resources.Load(_materialFileName);
		// Instantiates a copy of the loaded resource, so the asset itself is untouched. A resource
		// that is not a Material leaves lineMaterial unchanged.
		Material material = Instantiate(res) as Material;
		if(material != null){
			setMaterial(material);
		}
		res = null;
	}

	public void setMaterial(Material _material){
		// Only stored. Existing lines keep their material until the line is rebuilt.
		lineMaterial = _material;
	}
	
	public void setWidth(int _width){
		// Applied to an existing line object without a redraw. RefreshLines is the path that also
		// redraws.
		width = _width;
		if(line != null && line.vectorObject != null){
			if(width == line.lineWidth){
				return;
			}
			line.lineWidth = width;
		}
	}

	//Change Position if Lines
	public void Move(Vector3 _newPosition){
		if (line != null && line.vectorObject != null) {
			// Local position is relative to the target set as parent in Prepare.
			line.vectorObject.transform.localPosition = _newPosition;
		}
	}
	
}
