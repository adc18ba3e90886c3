/*
 * Shows the unit counter for a set of move orders and turns a click on it into a request to cancel
 * those orders. A factory builds it from a prefab with the order list. setOrders rebuilds a navy
 * or army anchor prefab beneath it, and update fills in the unit count and the origin nation's
 * flag. The colliders on the view and its anchor switch together, and the anchor becomes the
 * UIButton's tween target whenever Init runs.
 */
using UnityEngine;

public class MoveOrderUnitView : MonoBehaviour {
	protected OrderId[] ordersId;
	
	private GameObject anchorGameObject;
	private RegionAnchorUnitView regionAnchorUnitView;

	public Region region
	{
		// Resolves to the destination region of the first order, or null when there are no orders
		// or the order does not resolve.
		get{ if(ordersId == null || ordersId.Length == 0){ return null;}
			
			Order order = ordersId[0].toOrder(MonoSingleton<GameController>.Instance.orders.playerForOrderId(ordersId[0]));
			
			if(order == null)
				return null;
			
			return order.regionDestinationId.toRegion();	
		}
	}

	// Use this for initialization
	void Start () {
		Init();
	}
	
	/// <summary>
	/// Init runs at Start and again after each anchor rebuild, so the button tween targets the
	/// current anchor.
	/// </summary>
	void Init()
	{
		enableColliders(true);
		
		if(regionAnchorUnitView != null)
		{
			UIButton uiButton = this.GetComponent<UIButton>();
			if(uiButton != null)
			{
				uiButton.tweenTarget = regionAnchorUnitView.gameObject;
			}
		}
	}
	
	//Create with only one move order
	public static MoveOrderUnitView create(Transform parentTransform, OrderId moveOrderId)
	{
		return create(parentTransform, new OrderId[]{moveOrderId});
	}
	
	
	//Create with multipe move order
	public static MoveOrderUnitView create(Transform parentTransform, OrderId[] ordersId)
	{
		
		// Returns null for a null or empty list, a missing prefab, or a prefab without this
		// component. The array reference is stored as given, not copied.
		if(ordersId == null || ordersId.Length == 0)
		{
			return null;
		}
		
		string path = PreferencesManager.prefabMoveOrderUnitViewPath;
		Object loadResult = Resources.Load(path);
		if(loadResult == null)
		{
			MonoSingleton<GameController>.Instance.showAlert("ERREUR",string.Format("Prefab for MoveOrderUnitView invalid : {0}",path), MsBoxType.ERROR);
			return null;
		}
		
		GameObject moveOrderUnitViewGameObject = (Instantiate(loadResult) as GameObject);
		if(moveOrderUnitViewGameObject == null)
		{
			return null;	
		}
		moveOrderUnitViewGameObject.transform.parent = parentTransform;
		
		MoveOrderUnitView rc = moveOrderUnitViewGameObject.GetComponent<MoveOrderUnitView>();
		if(rc == null)
		{
			return null;	
		}
		rc.ordersId = ordersId;
		loadResult = null;
		return rc;
	}
	
	public void createRegionAnchorUnitView()
	{
		// The old anchor is destroyed up front, so when the orders hold no army or navy points the
		// view is left without a new anchor.
		if(this.regionAnchorUnitView!=null)
		{
			Destroy(this.regionAnchorUnitView.gameObject);
		}
		
		string path = string.Empty;
		// Navy points take precedence: orders with both navy and army points get the sea anchor.
		if(DraftUtils.totalUnitLifePointsInMoveOrders(ordersId, UnitType.Navy ,true) >  0)
		{
			path = PreferencesManager.prefabsRegionSeaUnitCounterAnchorPath;
		}
		else
		if(DraftUtils.totalUnitLifePointsInMoveOrders(ordersId, UnitType.Army ,true) >  0)
		{
			path = PreferencesManager.prefabsRegionGroundUnitCounterAnchorPath;
		}
		else 
		{
			return;
		}
		
		Object loadResult = Resources.Load(path);
		
		if(loadResult == null)
		{
			MonoSingleton<GameController>.Instance.showAlert("ERREUR",string.Format("Prefab for RegionAnchorUnitView invalid : {0}",path), MsBoxType.ERROR);
			return;
		}
		
		// The new anchor is parented to this counter and centred on it at local zero.
		this.anchorGameObject = (Instantiate(loadResult) as GameObject);
		this.anchorGameObject.transform.parent = this.transform;
		this.anchorGameObject.transform.localPosition = Vector3.zero;
		this.regionAnchorUnitView = anchorGameObject.GetComponent<RegionAnchorUnitView>();
		Init();
		loadResult = null;
	}
		
	public void addAnchorUnitView(OrderId orderId)
	{
		if(this.anchorGameObject == null)
		{
			Debugger.LogWarning(">>MoveOrderUnitView>>addAnchorUnitView : this.anchorGameObject == null",this);
			return;
		}
		// A trigger BoxCollider sized to the anchor's sprite is added only when the anchor has
		// none; an existing collider is kept as it is.
		BoxCollider bc = this.anchorGameObject.GetComponent<BoxCollider>();
		if(bc==null)
		{
			bc = this.anchorGameObject.AddComponent<BoxCollider>();	
			UISprite sprite = this.anchorGameObject.GetComponent<UISprite>();
			if(sprite!=null)
			{
				bc.size = new Vector3(sprite.width, sprite.height, 0.1f);
				bc.isTrigger = true;
			}
		}
		
		this.anchorGameObject.transform.parent = this.transform;
	}
	
	public void setPosition(Vector3 position)
	{
		this.transform.position = position;	
	}
	
	public void enableColliders(bool enable)
	{
		if(this.GetComponent<Collider>() != null)
		{
			this.GetComponent<Collider>().enabled = enable;
		}
		
		if(this.anchorGameObject == null)
			return;
		
		// The anchor's collider is switched along with the view's own, so both click targets
		// change together.
		BoxCollider bc = this.anchorGameObject.GetComponent<BoxCollider>();
		if(bc!=null)
		{
			bc.enabled = enable;	
		}
	}
	
	public void setOrders(OrderId orderId)
	{
		this.setOrders(new OrderId[]{orderId});
	}

	public void setOrders(OrderId[] ordersId)
	{
		this.ordersId = ordersId;
		createRegionAnchorUnitView();
		update();
	}
	//UPDATE ONLY FOR ONE ORDER BY THE MOMENT
	public void update()
	{				
		if(regionAnchorUnitView == null)
		{
			return;	
		}
		
		if(ordersId == null)
		{
			return;	
		}
		
		uint countUnit = 0;
		
		// Army points take precedence here, the reverse of the anchor choice. With 0 army and 3
		// navy points the label shows 3; with neither, the label is left unchanged.
		if(DraftUtils.totalUnitLifePointsInMoveOrders(ordersId, UnitType.Army ,true) > 0)
			countUnit = DraftUtils.totalUnitLifePointsInMoveOrders(ordersId, UnitType.Army ,true);
		else if(DraftUtils.totalUnitLifePointsInMoveOrders(ordersId, UnitType.Navy ,true) > 0)
			countUnit = DraftUtils.totalUnitLifePointsInMoveOrders(ordersId, UnitType.Navy ,true);
		else
			return;
		
		regionAnchorUnitView.unitCount.text = LocalizeManager.formatLocalNumber(countUnit);
		
		// The flag and the origin come from the first order only.
		MoveOrder moveOrder = ordersId[0].toOrder(MonoSingleton<GameController>.Instance.orders.playerForOrderId(ordersId[0])) as MoveOrder;
		
		Region originRegion = moveOrder.regionOriginId.toRegion();
		
		// An invalid nation id on the origin region hides the flag instead of showing one.
		Nation nation = (originRegion.nationId.valid()) ? originRegion.nationId.toNation() : null;
		
		if(nation != null && regionAnchorUnitView.nationFlag != null)
		{
			regionAnchorUnitView.nationFlag.spriteName = ResourceManager.flagNameForNation(nation);
		}
		else
		if(regionAnchorUnitView.nationFlag != null)
		{
			regionAnchorUnitView.nationFlag.enabled = false;
		}
	}
	
	void OnClick()
	{
		if(ordersId == null || ordersId.Length == 0){
			return;
		}
		
		// Clicks are ignored when the orders' destination region has no view.
		RegionView[] regionViews = MonoSingleton<GameController>.Instance.regions.viewForRegion(region);
		if(regionViews == null || regionViews.Length == 0)
		{
			return;	
		}

		// The cancel queue is cleared first so it holds only this counter's orders. Each order is
		// resolved against the current player and queued unless it fails to resolve, is already
		// canceled or is disabled.
		MonoSingleton<GameController>.Instance.orders.clearCancelQueue();
		foreach(OrderId orderId in ordersId)
		{
			Order order = orderId.toOrder(MonoSingleton<GameController>.Instance.players.current.id);
			
			if(order == null || order.canceled || !order.enabled)
			{
				continue;	
			}
			
			MonoSingleton<GameController>.Instance.orders.addToCancelQueue(orderId);
		}
		MonoSingleton<SoundManager>.Instance.playSFX(PreferencesManager.GUI_DefaultMenuClic);
		MonoSingleton<GameController>.Instance.showGUICancelMoveForces();
	}
}
