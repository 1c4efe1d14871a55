/*
 * Lists the collider shapes a tile can use, with None meaning no collider.
 */
using UnityEngine;

namespace TileEditor {
	public enum CollisionType {
		None,
		Box,
		Polygon,
		Circle
	}
}
