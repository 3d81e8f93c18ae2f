using UnityEngine;

public class EnemyActions : MonoBehaviour {
	/// <summary>
	/// Movement and attack settings read by the enemy logic.
	/// </summary>
	public int moveRange;
	public EnemyAttack attackType;

	public int attackRange = 1;

	public bool canMoveHorizontal = true;
	public bool canMoveVertical = true;

	public bool canJump;

	void Start () {
		
	}

	void Update () {
		
	}
}

/// <summary>
/// Each value is the Board action id of the enemy's attack.
/// </summary>
public enum EnemyAttack{
	pusher = Board.ACTION_STRIKE,
	puller = Board.ACTION_HAUL,
	soldier = Board.ACTION_BLAST,
	grapling = Board.ACTION_CLAWER,
	specialNoRange = Board.ACTION_EXPLODER,
	teleporter = Board.ACTION_ENEMY_TELEPORTER,
	specialBomb = Board.ACTION_SPECIAL_BOMB
};
