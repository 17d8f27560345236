/*
 * On start, writes its mask into the current world's blocked grid at its rounded position, where
 * Move checks it.
 */
using UnityEngine;
public class Block : MonoBehaviour
{
    public World.BlockMask blockMask;
    void Start()
    {
        World.currentInstance.blocked[World.GetIndex(transform.position)] = blockMask;
    }
}
