/*
 * Player whose turn coroutine does nothing and returns at once.
 */
using UnityEngine;
using System.Collections;

public class EmptyPlayer : PlayerControl
{
	protected override IEnumerator DoTurn()
	{
		yield return new WaitForSeconds(0f);
	}
}
