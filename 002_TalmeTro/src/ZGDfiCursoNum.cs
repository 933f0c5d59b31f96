/*
 * Enumerates four cursor slots, numbered Cursor0 to Cursor3.
 */
using UnityEngine;

internal enum ZGDfiCursoNum 
{ 
	Cursor0, 
	Cursor1, 
	Cursor2, 
	Cursor3 
}
