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
