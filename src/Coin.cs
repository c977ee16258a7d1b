using UnityEngine;

/// <summary>
/// A coin pickup (tag "Coin", Trigger layer): dropped coins burst out and then fly to the player,
/// magnet coins fly at once; touching the player adds its coins.
/// </summary>
public class Coin : MonoBehaviour
{
	public enum CoinEnum
	{
		GoldCoin,
		SilverCoin,
	}
	public CoinEnum _coinEnum;
	//拾取时获得的金币
	public int coinNum = 1;
	//飞向角色的速度
	public float moveSpeed = 15;
	//掉落时弹开的速度与时间
	public float explodeSpeed = 4;
	public float explodeTm = 0.5f;

	//正在飞向角色
	[System.NonSerialized]
	public bool IsCanCoinMove;
	//弹开中，停下后飞向角色
	[System.NonSerialized]
	public bool stayForMove;

	private Vector3 explodeV3;
	private float explodeEndTm;

	void OnEnable()
	{
		IsCanCoinMove = false;
		stayForMove = false;
	}

	//敌人掉落：向上随机弹开
	public void CoinExplode()
	{
		stayForMove = true;
		explodeV3 = new Vector3(0, Random.Range(0.5f, 1f), Random.Range(-1f, 1f)) * explodeSpeed;
		explodeEndTm = Tool.time + explodeTm;
	}

	//磁铁：飞向角色
	public void SetCoinMove()
	{
		IsCanCoinMove = true;
	}

	void Update()
	{
		if (stayForMove)
		{
			transform.position += explodeV3 * Tool.deltaTime;
			if (Tool.time >= explodeEndTm)
			{
				stayForMove = false;
				IsCanCoinMove = true;
			}
		}
		else if (IsCanCoinMove)
		{
			transform.position = Vector3.MoveTowards(transform.position, Player.self.bodyCenterV3, moveSpeed * Tool.deltaTime);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == Data.self.playerLayer)
		{
			Player.self.SetAddCoin(coinNum);
			Pool.SetRecycleOrDestroy(gameObject);
		}
	}
}
