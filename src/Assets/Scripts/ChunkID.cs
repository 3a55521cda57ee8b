/*
 * Component holding an integer chunk identifier, set per object in the Inspector.
 */
using UnityEngine;

public class ChunkID : MonoBehaviour {
	public int chunkID;
}
