/*
 * Runs a store screen with a main menu, an upgrade panel and a browser that shows one character or
 * one car model at a time. CharacterSelect or CarSelect set charOrCar (which list) and
 * CharOrCarIndex (which entry), and the arrow, buy and select handlers then act on that pair.
 * Ownership flags, the chosen entries and the gold balance are kept in PlayerPrefs, so every
 * handler rereads them and redraws the Buy, Select or Selected buttons through SetCharButtons or
 * SetCarButtons.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
public class Store : MonoBehaviour
{
	public GameObject StorePanel, CharSelectionPanel, UpgradePanel, CharPanel, CarPanel;
	public Text[] goldText;
	public Text CharNameTxt, CharCostTxt, CarNameTxt, CarCostTxt;
	/// <summary>
	/// Price table offset by one against the item lists: BuyButton charges CostInt[i-1] for item i,
	/// so item 3 costs CostInt[2], and characters and cars read the same table.
	/// </summary>
	public int[] CostInt;
	public GameObject[] Chars;
	/// <summary>
	/// Display names and cost strings, indexed like Chars; CarsName and CarsCost below are indexed
	/// like Cars.
	/// </summary>
	public string[] CharsName, CharsCost;
	public GameObject[] Cars;
	public string[] CarsName, CarsCost;
	public GameObject ChBuy, ChSelect, ChSelected, CaBuy, CaSelect, CaSelected;
	/// <summary>
	/// An id joined with IsBoughtPlayerPrefsPostfix forms the PlayerPrefs key that holds 1 once the
	/// item is owned and 0 otherwise; CharId[i] belongs to Chars[i], and vehicleId[i] to Cars[i].
	/// </summary>
	public string[] CharId;
	public string[] vehicleId;

	/// <summary>
	/// Shown entry, an index into Chars while charOrCar is true and into Cars otherwise; the arrow
	/// handlers wrap it around both ends.
	/// </summary>
	int CharOrCarIndex = 0;
	bool charOrCar = false;
	string IsBoughtPlayerPrefsPostfix = "IsBought";
	string PlayerCharKey = "PlayerChar", PlayerVehicleKey = "PlayerVehicle";
	public Text carInfoTxt;
	public GameObject NotEnoughGoldBarz, CharsFolder, CarsFolder;

	/// <summary>
	/// Starts on the store menu with every character and car model hidden.
	/// </summary>
	void Awake ()
	{
		GotoStoreMenu();
		TurnOffCars();
		TurnOffChars();
	}
	
	/// <summary>
	/// Clears the owned flag of every item from index 1 up, marks item 0 of both lists as owned and
	/// selects it; the loops run to Cars.Length and Chars.Length, so vehicleId and CharId must be
	/// at least that long.
	/// </summary>
	void ResetPurchases()
	{
		for(int i=1; i<Cars.Length; i++)
		{
			PlayerPrefs.SetInt(vehicleId[i]+IsBoughtPlayerPrefsPostfix, 0);
		}
		for(int i=1; i<Chars.Length; i++)
		{
			PlayerPrefs.SetInt(CharId[i]+IsBoughtPlayerPrefsPostfix, 0);
		}
		PlayerPrefs.SetInt(vehicleId[0]+IsBoughtPlayerPrefsPostfix, 1);
		PlayerPrefs.SetInt(CharId[0]+IsBoughtPlayerPrefsPostfix, 1);
		PlayerPrefs.SetInt(PlayerVehicleKey, 0);
		PlayerPrefs.SetInt(PlayerCharKey, 0);
	}
	public void UpdateGoldText() 
	{
		// TotalBottles is the gold balance, also read and charged by CanBuy and StoreUpgrade.
		int gold_ = PlayerPrefs.GetInt("TotalBottles");
		foreach(var t in goldText)
		{
			t.text = ""+gold_;
		}
	}
	public void GotoStoreMenu() 
	{
		CharSelectionPanel.SetActive(false);
		UpgradePanel.SetActive(false);
		StorePanel.SetActive(true);
		TurnOffCars();
		TurnOffChars();
	}
	public void CharacterSelect() 
	{
		UpdateGoldText();
		CharsFolder.SetActive(true);
		CarsFolder.SetActive(true);
		NotEnoughGoldBarz.SetActive(false);
		StorePanel.SetActive(false);
		UpgradePanel.SetActive(false);
		CharSelectionPanel.SetActive(true);
		CarPanel.SetActive(false);
		CharPanel.SetActive(true);
	
		charOrCar = true;
		TurnOffCars();
		TurnOffChars();
		// GetInt returns 0 for a key never saved, so a fresh install opens the browser on item 0.
		CharOrCarIndex = PlayerPrefs.GetInt(PlayerCharKey);
		Chars[CharOrCarIndex].SetActive(true);
		CharNameTxt.text = CharsName[CharOrCarIndex];
		// Shown as a default; SetCharButtons replaces it with an empty string when the item is
		// owned.
		CharCostTxt.text = CharsCost[CharOrCarIndex]; 
		SetCharButtons();
	}
	public void CarSelect() 
	{
		UpdateGoldText();
		CharsFolder.SetActive(true);
		CarsFolder.SetActive(true);
		NotEnoughGoldBarz.SetActive(false);
		StorePanel.SetActive(false);
		UpgradePanel.SetActive(false);
		CharSelectionPanel.SetActive(true);
		CharPanel.SetActive(false);
		CarPanel.SetActive(true);	

		charOrCar = false; 
		TurnOffCars();
		TurnOffChars();
		CharOrCarIndex = PlayerPrefs.GetInt(PlayerVehicleKey);
		Cars[CharOrCarIndex].SetActive(true);
		CarNameTxt.text = CarsName[CharOrCarIndex];
		CarCostTxt.text = CarsCost[CharOrCarIndex];
		SetCarButtons();
	}

	/// <summary>
	/// Leaves the store, browser and upgrade panels all hidden, with the gold labels refreshed.
	/// </summary>
	public void BuyGold()
	{
		UpdateGoldText();
		NotEnoughGoldBarz.SetActive(false);
		CharsFolder.SetActive(true);
		CarsFolder.SetActive(true);
		StorePanel.SetActive(false);
		CharSelectionPanel.SetActive(false);
		UpgradePanel.SetActive(false);
		TurnOffCars();
		TurnOffChars();
	}
	public void UpgradeButton() 
	{
		StorePanel.SetActive(false);
		CharSelectionPanel.SetActive(false);
		UpgradePanel.SetActive(true);
	}
	public void OptionsButton() { Application.LoadLevel("Options"); }
	public void HomeButton() { 
		Application.LoadLevel("MainMenu"); 
	}
	public void MoreGamesButton() { 
		print("MoreGames");
	}

	void TurnOffChars()
	{
		foreach(GameObject cha in Chars)
		{
			cha.SetActive(false);
		}
	}
	void TurnOffCars()
	{
		foreach(GameObject car in Cars)
		{
			car.SetActive(false);
		}
	}

	/// <summary>
	/// Steps one entry back and wraps from the first to the last, for example from index 0 to 3
	/// with four cars; only the name text is set here, since the button refresh also sets the cost
	/// text.
	/// </summary>
	public void LeftArrow()
	{
		if(charOrCar)
		{
			if(CharOrCarIndex == 0)
			{
				Chars[CharOrCarIndex].SetActive(false);
				CharOrCarIndex = Chars.Length - 1;
				Chars[CharOrCarIndex].SetActive(true);
				CharNameTxt.text = CharsName[CharOrCarIndex];
				SetCharButtons();
			}
			else
			{
				Chars[CharOrCarIndex].SetActive(false);
				CharOrCarIndex--;
				Chars[CharOrCarIndex].SetActive(true);
				CharNameTxt.text = CharsName[CharOrCarIndex];
				SetCharButtons();
			}
		}
		else
		{
			SetCarButtons();
			if(CharOrCarIndex == 0)//car for last
			{
				Cars[CharOrCarIndex].SetActive(false);
				CharOrCarIndex = Cars.Length - 1;
				Cars[CharOrCarIndex].SetActive(true);
				CarNameTxt.text = CarsName[CharOrCarIndex];
				SetCarButtons();
			}
			else
			{
				Cars[CharOrCarIndex].SetActive(false);
				CharOrCarIndex--;
				Cars[CharOrCarIndex].SetActive(true);
				CarNameTxt.text = CarsName[CharOrCarIndex];
				SetCarButtons();
			}
		}
	}
	public void RightArrow()
	{
		if(charOrCar)
		{
			if(CharOrCarIndex == Chars.Length-1)
			{
				Chars[CharOrCarIndex].SetActive(false);
				CharOrCarIndex = 0;
				Chars[CharOrCarIndex].SetActive(true);
				CharNameTxt.text = CharsName[CharOrCarIndex];
				SetCharButtons();
			}
			else
			{
				Chars[CharOrCarIndex].SetActive(false);
				CharOrCarIndex++;
				Chars[CharOrCarIndex].SetActive(true);
				CharNameTxt.text = CharsName[CharOrCarIndex];
				SetCharButtons();
			}
		}
		else
		{
			SetCarButtons();
			if(CharOrCarIndex == Cars.Length-1)
			{
				Cars[CharOrCarIndex].SetActive(false);
				CharOrCarIndex = 0;
				Cars[CharOrCarIndex].SetActive(true);
				CarNameTxt.text = CarsName[CharOrCarIndex];
				SetCarButtons();
			}
			else
			{
				Cars[CharOrCarIndex].SetActive(false);
				CharOrCarIndex++;
				Cars[CharOrCarIndex].SetActive(true);
				CarNameTxt.text = CarsName[CharOrCarIndex];
				SetCarButtons();
			}
		}
	}
	/// <summary>
	/// Picks the button set for the shown character: unowned shows Buy with the price, owned shows
	/// Select, and the one saved as chosen shows Selected with no price.
	/// </summary>
	void SetCharButtons()
	{
		if(PlayerPrefs.GetInt(CharId[CharOrCarIndex]+IsBoughtPlayerPrefsPostfix) == 0)
		{
			CharCostTxt.text = CharsCost[CharOrCarIndex];
			ChSelected.SetActive(false);
			ChSelect.SetActive(false);
			ChBuy.SetActive(true);
			// An unowned item 0 still goes on to the chosen check, so the starter character can
			// show Selected even with no owned flag saved.
			if(CharOrCarIndex != 0)
				return;
		}
		else
		{
			CharCostTxt.text = "";
			ChSelected.SetActive(false);
			ChSelect.SetActive(true);
			ChBuy.SetActive(false);
		}
		if(PlayerPrefs.GetInt(PlayerCharKey) == CharOrCarIndex)
		{
			CharCostTxt.text = "";
			ChSelected.SetActive(true);
			ChSelect.SetActive(false);
			ChBuy.SetActive(false);
		}
	}
	void SetCarButtons()
	{
		// The car index is the number shown as extra lives: index 1 reads 1 extra life, index 3
		// reads 3 extra lives, and index 0 shows nothing.
		if(CharOrCarIndex == 0)
		{
			carInfoTxt.text = "";
		}
		else if(CharOrCarIndex == 1)
			carInfoTxt.text = CharOrCarIndex+" extra life guaranteed for every race";
		else
			carInfoTxt.text = CharOrCarIndex+" extra lives guaranteed for every race";
		if(PlayerPrefs.GetInt(vehicleId[CharOrCarIndex]+IsBoughtPlayerPrefsPostfix) == 0)
		{
			CarCostTxt.text = CarsCost[CharOrCarIndex];
			CaSelected.SetActive(false);
			CaSelect.SetActive(false);
			CaBuy.SetActive(true);
			if(CharOrCarIndex != 0)
				return;
		}
		else
		{
			CarCostTxt.text = "";
			CaSelected.SetActive(false);
			CaSelect.SetActive(true);
			CaBuy.SetActive(false);
		}
		if(PlayerPrefs.GetInt(PlayerVehicleKey) == CharOrCarIndex)
		{
			CarCostTxt.text = "";
			CaSelected.SetActive(true);
			CaSelect.SetActive(false);
			CaBuy.SetActive(false);
		}
	}

	/// <summary>
	/// Charges the price, then saves the owned flag and redraws the buttons; ownership is not
	/// checked here, and the Buy button it backs is only shown for unowned items.
	/// </summary>
	public void BuyButton()
	{
		int price = CostInt[CharOrCarIndex-1];
		if(charOrCar)
		{
			if(CanBuy(price))
			{
				PlayerPrefs.SetInt(CharId[CharOrCarIndex]+IsBoughtPlayerPrefsPostfix, 1);
				SetCharButtons();					
			}
		}
		else
		{
			if(CanBuy(price))
			{
				PlayerPrefs.SetInt(vehicleId[CharOrCarIndex]+IsBoughtPlayerPrefsPostfix, 1);
				SetCarButtons();
			}
		}
	}
	/// <summary>
	/// Saves the shown index as the chosen character or car, which CharacterSelect and CarSelect
	/// reopen on next time.
	/// </summary>
	public void SelectButton()
	{
		if(charOrCar)
		{
			PlayerPrefs.SetInt(PlayerCharKey, CharOrCarIndex);
			SetCharButtons();
		}
		else
		{
			PlayerPrefs.SetInt(PlayerVehicleKey, CharOrCarIndex);
			SetCarButtons();
		}
	}
	/// <summary>
	/// Deducts the price from the saved balance only when it covers it, so a failed purchase
	/// changes nothing but the panels.
	/// </summary>
	bool CanBuy(int price)
	{
		if(PlayerPrefs.GetInt("TotalBottles") >= price)
		{
			PlayerPrefs.SetInt("TotalBottles", (PlayerPrefs.GetInt("TotalBottles") - price));
			UpdateGoldText();
			return true;
		}
		else
		{
			// Hides the model folders while the not-enough-gold panel is up; BackButton shows them
			// again.
			NotEnoughGoldBarz.SetActive(true);	
			CharsFolder.SetActive(false);
			CarsFolder.SetActive(false);
			return false;
		}
	}
	public void BackButton() { NotEnoughGoldBarz.SetActive(false); CharsFolder.SetActive(true); CarsFolder.SetActive(true);}

	public void OnMoreGames() 
	{
		// Opens an external store page in the platform's browser or store app.
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
	}
}
