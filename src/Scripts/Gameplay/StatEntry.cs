/*
 * Shared base for every statistics chart row; it declares no members.
 */
using UnityEngine;

public class StatEntry : Stub
{

}
