/*
 * Serializable struct that holds a projectile GameObject reference.
 */
using System;
using UnityEngine;

[Serializable]
internal struct Projectile
{
	public UnityEngine.GameObject projectile;

	/// <summary>
	/// The true argument makes any use of this field a compile error.
	/// </summary>
	[Obsolete("shotParticule is deprecated, please modify particle systems from prefab by editor.", true)]
	public UnityEngine.GameObject shotParticule;

	[Obsolete("explosionParticule is deprecated, please modify particle systems from prefab by editor.", true)]
	public UnityEngine.GameObject explosionParticule;
}
