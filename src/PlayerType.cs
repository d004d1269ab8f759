/*
 * Two player kinds, Ground and Bird; Ground comes first, so it is the default value.
 */
using UnityEngine;

public enum PlayerType
{
	Ground,
	Bird
}
