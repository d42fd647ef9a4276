/*
 * On Start, this object becomes the coin pool's parent, and one copy of each prefab is
 * instantiated under it and handed to the shared pool.
 */
using UnityEngine;

public class CoinsGenerator : MonoBehaviour {

	public GameObject[] CoinsPrefab ;
	private GameObject CoinsGO;
	private CoinsFactory instance = CoinsFactory.coinsInstance;
	// Use this for initialization
	void Start () {
		instance.parent = this.gameObject;
		instance.parent.transform.position = this.gameObject.transform.position;
		// This is set before setCoins runs, because its cap check would otherwise refuse every
		// copy.
		instance.max_Coins = CoinsPrefab.Length;
		for(int i=0;i<instance.max_Coins;i++)
		{
			CoinsGO = Instantiate(CoinsPrefab[i],this.gameObject.transform.position, Quaternion.identity);
			CoinsGO.transform.parent = this.gameObject.transform;
			instance.setCoins(CoinsGO);
		}
	}

}
