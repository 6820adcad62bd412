/*
 * Ignores all hits while cuathap is set and the player's _isDown flag is false.
 */
using UnityEngine;

public class MatTronDuoi : IEnemyBasic {
    public bool cuathap;
	public override void OnTriggerEnter2D (Collider2D other)
	{
        if (cuathap && !IPlayerController.Instance._isDown)
            return;
        base.OnTriggerEnter2D(other);
	}
}
