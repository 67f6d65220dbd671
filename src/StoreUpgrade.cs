/*
 * Sells three upgrade tracks, each with a level saved in PlayerPrefs, a row of indicator objects
 * and one shared cost table. Level n lights the first n indicators and offers cost[n] as the next
 * price, so a track with five indicators at level 2 shows indicators 0 and 1 and the price
 * cost[2]. When the level equals the indicator count the track is full and its price and buy
 * button are hidden. BuyButton charges the shared TotalBottles balance, raises one level and
 * redraws that track, while gold labels are refreshed through the Store reference.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreUpgrade : MonoBehaviour {

	/// <summary>
	/// Indicator rows for the three tracks; cost must hold at least as many entries as the longest
	/// row, since cost[level] is read for every level below the row length.
	/// </summary>
	public GameObject[] magnetIndex, bigBiteIndex, shieldIndex;
	public int[] cost;
	public Text magCost, bigByteCost, shieldCost;
	string magnetPPName = "GoldenStaffLevel", bigBitePPName = "WineBoosterLevel", shieldPPName = "TigerClawLevel";
	public Store st;
	public GameObject t1,t2,t3, NotEnoughGoldBarz;

	/// <summary>
	/// Redraws all three tracks and hides the gold warning each time this object becomes active.
	/// </summary>
	void OnEnable() {
		SetMagnetIndex();
		SetBigBiteIndex();
		SetShieldIndex();		
		NotEnoughGoldBarz.SetActive(false);
	}
	void SetMagnetIndex()
	{
		st.UpdateGoldText();
		int index = PlayerPrefs.GetInt(magnetPPName);
		for(int i=0; i<magnetIndex.Length; i++)
		{
			if(i < index)
			{
				magnetIndex[i].SetActive(true);
			}
			else
				magnetIndex[i].SetActive(false);
		}
		// Level equal to the row length means fully upgraded, so no price is shown and t1 is
		// hidden.
		if(index < magnetIndex.Length)
		{
			magCost.text = ""+cost[index];
			t1.SetActive(true);
		}
		else
		{
			magCost.text = "";
			t1.SetActive(false);
		}		
	}
	void SetBigBiteIndex()
	{
		st.UpdateGoldText();
		int index = PlayerPrefs.GetInt(bigBitePPName);
		for(int i=0; i<bigBiteIndex.Length; i++)
		{
			if(i < index)
			{
				bigBiteIndex[i].SetActive(true);
			}
			else
				bigBiteIndex[i].SetActive(false);
		}
		if(index < bigBiteIndex.Length)
		{
			bigByteCost.text = ""+cost[index];
			t2.SetActive(true);
		}
		else
		{
			bigByteCost.text = "";		
			t2.SetActive(false);
		}
	}
	void SetShieldIndex()
	{
		st.UpdateGoldText();
		int index = PlayerPrefs.GetInt(shieldPPName);
		for(int i=0; i<shieldIndex.Length; i++)
		{
			if(i < index)
			{
				shieldIndex[i].SetActive(true);
			}
			else
				shieldIndex[i].SetActive(false);
		}
		if(index < shieldIndex.Length)
		{
			shieldCost.text = ""+cost[index];
			t3.SetActive(true);
		}
		else
		{
			shieldCost.text = "";
			t3.SetActive(false);
		}
	}

	/// <summary>
	/// item selects the track: 0, 1 or 2; any other value does nothing.
	/// </summary>
	public void BuyButton(int item)
	{
		if(item == 0)
		{
			//Magnet = 0
			int index = PlayerPrefs.GetInt(magnetPPName);
			// A full track is skipped, so cost is never read past its last level.
			if(index != magnetIndex.Length)
			{
				if(cost[index] <= PlayerPrefs.GetInt("TotalBottles"))
				{
					PlayerPrefs.SetInt("TotalBottles", (PlayerPrefs.GetInt("TotalBottles") - cost[index]));
					PlayerPrefs.SetInt(magnetPPName, index+1);
					SetMagnetIndex();
				}
				else
					NotEnoughGoldBarz.SetActive(true);
			}
		}
		else if(item == 1)//Big Bite
		{
			int index = PlayerPrefs.GetInt(bigBitePPName);
			if(index != bigBiteIndex.Length)
			{
				if(cost[index] <= PlayerPrefs.GetInt("TotalBottles"))
				{
					PlayerPrefs.SetInt("TotalBottles", (PlayerPrefs.GetInt("TotalBottles") - cost[index]));
					PlayerPrefs.SetInt(bigBitePPName, index+1);
					SetBigBiteIndex();
				}
				else
					NotEnoughGoldBarz.SetActive(true);
			}
		}
		else if(item == 2)//Shield
		{
			int index = PlayerPrefs.GetInt(shieldPPName);
			if(index != shieldIndex.Length)
			{
				if(cost[index] <= PlayerPrefs.GetInt("TotalBottles"))
				{
					PlayerPrefs.SetInt("TotalBottles", (PlayerPrefs.GetInt("TotalBottles") - cost[index]));
					PlayerPrefs.SetInt(shieldPPName, index+1);
					SetShieldIndex();
				}
				else
					NotEnoughGoldBarz.SetActive(true);
			}
		}
	}
	public void BackButton() { NotEnoughGoldBarz.SetActive(false); }
	/// <summary>
	/// Closes the warning and hands over to the Store gold screen.
	/// </summary>
	public void BuyGoldButton() 
	{
		NotEnoughGoldBarz.SetActive(false);
		st.BuyGold();
	}
}
