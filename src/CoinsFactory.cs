/*
 * One shared pool of coin GameObjects. The first read of coinsInstance creates it. setCoins parks
 * objects inactive under parent, up to max_Coins of them. getCoins hands out a random pooled coin,
 * already activated and removed from the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoinsFactory {


		public int max_Coins;
		public GameObject parent;
		private List<GameObject> CoinsList= new List<GameObject>();
		private static CoinsFactory coinsIns;
		public static CoinsFactory coinsInstance{
			get
			{
				if(coinsIns == null) {
					coinsIns = new CoinsFactory();
				}
				return coinsIns;
			}
		}

		public void setCoins(GameObject coins){
			// Objects past the cap are left as they are. max_Coins starts at 0, so nothing is
			// pooled until it is set.
			if(CoinsList.Count < max_Coins) {
				CoinsList.Add(coins);
				coins.transform.position = parent.transform.position;
				coins.transform.parent = parent.transform;
				coins.SetActive(false);
			}
		}

		public  GameObject getCoins(){
			if(CoinsList.Count > 0) {
				GameObject coins;
				// The index is drawn within the pool's current Count.
				int randomness=Random.Range(0,CoinsList.Count);

				coins = CoinsList[randomness];
				coins.SetActive(true);
				CoinsList.RemoveAt(randomness);
				return coins;
			}
			// An empty pool yields null, so callers must check the result.
			return null;
		}

		public void resetCoinsFactory(){
			CoinsList.Clear();
		}


}
