using UnityEngine;

/// <summary>
/// The player's own data: account, currencies, igloo level, stage progress, heroes, igloo skins and
/// purchases. Everything is kept in the "save_data" file except the account id, which is in
/// "account_data" and is read as soon as this is built, so the loading scene knows whether the
/// player has an account before LoadUserData runs. Setting a flag or id saves it at once.
/// </summary>
public class UserData
{
	public const string SAVE_FILE			= "save_data";
	public const string ACCOUNT_FILE		= "account_data";

	/// <summary>
	/// Package ids as in StarterPackageInfo and AllInOnePackageInfo.
	/// </summary>
	public const int STARTER_PACKAGE_ID		= 101;
	public const int ALL_IN_ONE_PACKAGE_ID	= 102;

	private bool				_isLoaded;

	private string				_account_id;
	private string				_nick_name;

	public string				facebook_id;
	public string				google_id;

	public Goods				fish;
	public Goods				ice;

	/// <summary>
	/// 0-based; indexes Iglu.lockStageforUpgrade.
	/// </summary>
	public IntegerData			igluLevel;

	/// <summary>
	/// Highest cleared stage key; StageRecord derives the open stage from it, and a cloud copy is
	/// compared by it, so its key must stay "cleared_stage_no".
	/// </summary>
	public IntegerData			cleared_stage_no;

	public StageRecord			stageRecord;

	public CharacterInventory	characterInven;

	public IglooSkinData		iglooSkinData;

	private bool				_unlock_no_ads;
	private bool				_is_starter_package_purchased;
	private bool				_is_all_in_one_package_purchased;

	private long				_last_save_time;

	/// <summary>
	/// Only reads the account id. The parts are not loaded here: their Save reaches
	/// DataManager.instance.userData, which is not set until this constructor returns, and the
	/// stage and igloo parts need the data tables first.
	/// </summary>
	public UserData()
	{
		InitUserData();
	}

	public bool isLoaded
	{
		get
		{
			return _isLoaded;
		}
	}

	/// <summary>
	/// Empty when the player has no account yet (the loading scene then joins as a guest).
	/// </summary>
	public string account_id
	{
		get
		{
			return _account_id;
		}
		set
		{
			_account_id = value == null ? string.Empty : value;
			Util.ES2Save<string>(ACCOUNT_FILE, "account_id", _account_id);
		}
	}

	/// <summary>
	/// The name the player types to confirm sign-out. A guest has no nickname of its own, so it is
	/// the account id ("guest") until one is set.
	/// </summary>
	public string nick_name
	{
		get
		{
			if (string.IsNullOrEmpty(_nick_name))
			{
				return account_id;
			}
			return _nick_name;
		}
		set
		{
			_nick_name = value;
		}
	}

	public bool unlock_no_ads
	{
		get
		{
			return _unlock_no_ads;
		}
		set
		{
			_unlock_no_ads = value;
			Util.ES2Save<bool>(SAVE_FILE, "unlock_no_ads", value);
		}
	}

	public bool is_starter_package_purchased
	{
		get
		{
			return _is_starter_package_purchased;
		}
		set
		{
			_is_starter_package_purchased = value;
			Util.ES2Save<bool>(SAVE_FILE, "is_starter_package_purchased", value);
		}
	}

	public bool is_all_in_one_package_purchased
	{
		get
		{
			return _is_all_in_one_package_purchased;
		}
		set
		{
			_is_all_in_one_package_purchased = value;
			Util.ES2Save<bool>(SAVE_FILE, "is_all_in_one_package_purchased", value);
		}
	}

	/// <summary>
	/// Unix ms of the last save, set by every part's Save; kept under "last_save_time" so a cloud
	/// copy of the save carries it.
	/// </summary>
	public long last_save_time
	{
		get
		{
			return _last_save_time;
		}
		set
		{
			_last_save_time = value;
			Util.ES2Save<long>(SAVE_FILE, "last_save_time", value);
		}
	}

	/// <summary>
	/// Drops everything held in memory: fresh, unloaded parts and flags, and the account id read
	/// again from its file (empty after a sign-out wiped the saves).
	/// </summary>
	public void InitUserData()
	{
		_isLoaded		= false;

		_account_id		= Util.ES2Load<string>(ACCOUNT_FILE, "account_id", string.Empty);
		if (_account_id == null)
		{
			_account_id	= string.Empty;
		}
		_nick_name		= string.Empty;
		facebook_id		= string.Empty;
		google_id		= string.Empty;

		fish				= new Goods("fish");
		ice					= new Goods("ice");
		igluLevel			= new IntegerData("iglu_level");
		cleared_stage_no	= new IntegerData("cleared_stage_no");
		stageRecord			= new StageRecord();
		characterInven		= new CharacterInventory();
		iglooSkinData		= new IglooSkinData();

		_unlock_no_ads						= false;
		_is_starter_package_purchased		= false;
		_is_all_in_one_package_purchased	= false;
		_last_save_time						= 0;
	}

	/// <summary>
	/// Loads every part from the save. Needs DataManager.initData first (stage and igloo tables).
	/// cleared_stage_no is loaded before the stage record, which derives the open stage from it.
	/// </summary>
	public void LoadUserData()
	{
		_last_save_time						= Util.ES2Load<long>(SAVE_FILE, "last_save_time", 0);
		_unlock_no_ads						= Util.ES2Load<bool>(SAVE_FILE, "unlock_no_ads", false);
		_is_starter_package_purchased		= Util.ES2Load<bool>(SAVE_FILE, "is_starter_package_purchased", false);
		_is_all_in_one_package_purchased	= Util.ES2Load<bool>(SAVE_FILE, "is_all_in_one_package_purchased", false);

		fish.Load();
		ice.Load();
		igluLevel.Load();
		cleared_stage_no.Load();
		characterInven.Load();
		stageRecord.Load();
		iglooSkinData.Load();

		_isLoaded = true;
	}

	/// <summary>
	/// Saves every part. Does nothing before LoadUserData, so unloaded defaults never overwrite
	/// the save.
	/// </summary>
	public void SaveUserData()
	{
		if (!_isLoaded)
		{
			return;
		}

		fish.Save();
		ice.Save();
		igluLevel.Save();
		cleared_stage_no.Save();
		characterInven.Save();
		stageRecord.Save();
		iglooSkinData.Save();
	}

	public void ApplyItem(StoreItem item)
	{
		if (item == null)
		{
			return;
		}

		ApplyItem(item.item_type, item.value);
	}

	/// <summary>
	/// Gives an item: fish or ice (value = amount, saved), a hero (value = hero id, saved) or the
	/// no-ads unlock.
	/// </summary>
	public void ApplyItem(DataType.Item type, int value)
	{
		switch (type)
		{
			case DataType.Item.FISH:
				fish.AddAmount(value);
				break;

			case DataType.Item.ICE:
				ice.AddAmount(value);
				break;

			case DataType.Item.CHARACTER:
				characterInven.AddCharacter(value);
				characterInven.Save();
				break;

			case DataType.Item.NO_ADS_ITEM:
				unlock_no_ads = true;
				break;

			default:
				break;
		}
	}

	/// <summary>
	/// Gives every item of a package. A new purchase (isNew) also marks the package as bought; a
	/// restore sets that flag itself and passes false.
	/// </summary>
	public void ApplyPackage(PackageInfo package, bool isNew = true)
	{
		if (package == null)
		{
			return;
		}

		if (package.items != null)
		{
			for (int i = 0; i < package.items.Length; ++i)
			{
				if (package.items[i] != null)
				{
					ApplyItem(package.items[i].itemType, package.items[i].itemValue);
				}
			}
		}

		if (isNew)
		{
			if (package.itemId == STARTER_PACKAGE_ID)
			{
				is_starter_package_purchased = true;
			}
			else if (package.itemId == ALL_IN_ONE_PACKAGE_ID)
			{
				is_all_in_one_package_purchased = true;
			}
		}

		// The package panel does not refresh the top bar itself.
		if (ButtonInfo.instance != null)
		{
			ButtonInfo.instance.top.UpdateTopValueAll();
		}
	}

	/// <summary>
	/// Spends fish or ice (saved). Other goods are not held here.
	/// </summary>
	public void UseGoods(DataType.Goods type, int value)
	{
		switch (type)
		{
			case DataType.Goods.FISH:
				fish.AddAmount(-value);
				break;

			case DataType.Goods.ICE:
				ice.AddAmount(-value);
				break;

			default:
				break;
		}
	}

	/// <summary>
	/// Pays a store item's price in its price goods.
	/// </summary>
	public void UseGoods(StoreItem item)
	{
		if (item == null)
		{
			return;
		}

		UseGoods(item.price_type, (int)item.price_value);
	}
}
