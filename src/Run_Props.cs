/*
 * Represents a collectible on the track. While the player's magnet is active, gold ahead is pulled
 * toward the player. Collecting a prop hides it and plays a sound chosen by a pickup streak shared
 * by all props. A saved upgrade level sets the upgrade price. The streak lives in the static
 * getInfo, so quick pickups of one type step through getAudio.
 */
using UnityEngine;

public class Run_Props : Run_GameObject {

	public class    PropsGetInfo
	{
		public Run_PropsType    propsType;

		public  float           getTime;

		public  int             getNumber;
	}

	/// <summary>
	/// Shared by every prop instance: the last collected type, the time of that pickup and the
	/// streak count.
	/// </summary>
	static public   PropsGetInfo    getInfo     = new PropsGetInfo();


	public  Run_PropsType propsType;

	public  AudioClip[] getAudio;

	public  Sprite      propsIcon;

	public  string      propsName;

	public  float       effectTime  = 5;

	private int         _propsLevel;


	public  int         propsLevel
	{
		get
		{
			return _propsLevel;
		}
	}

	public  bool        isMaxLevel
	{
		get
		{
			// Levels run from 0 to 4, and 4 is the maximum.
			return   (_propsLevel < 4  ? false : true);
		}
	}

	void    Start()
	{

	}

	void    Update()
	{
		switch (propsType)
		{
		case Run_PropsType.Gold:
			// At 50 fps, 10 times deltaTime is 0.2, so each frame closes a fifth of the gap.
			if (Run_GameManger.instance.getPlayer.isMagnet)
			{
				float   dis     = transform.position.z
					- Run_GameManger.instance.getPlayer.transform.position.z;

				if (dis < 10 && dis >= 0)
				{
					// Pulls gold up to 10 units ahead toward the player, covering a share of
					// the gap each frame.
					transform.position += (Run_GameManger.instance.getPlayer.transform.position - transform.position)   * 10 * Time.deltaTime;
				}
			}
			break;
		case Run_PropsType.Magnet:
			break;
			
		default:
			break;
		}
	}

	public  void    IsGet()
	{
		gameObject.SetActive(false);

		if (getAudio.Length  > 0)
		{
			//获得金币计数器

			if (propsType       != getInfo.propsType || Time.time - getInfo.getTime >= 0.5f)
			{
				getInfo.getNumber = 0;
			}

			int     getAudioIndex  = getInfo.getNumber;
			// Long streaks stay on the last clip. With 3 clips, the fourth and later quick pickups
			// all use index 2.
			getAudioIndex          = getAudioIndex < getAudio.Length ? getAudioIndex : getAudio.Length - 1;

			AudionManger.inter.Play(getAudio[getAudioIndex], false, true, 0f);

			if (getInfo.getNumber == 0)
			{
				getInfo.getNumber += 1;
			}
			else if (Time.time - getInfo.getTime < 0.5f)
			{
				getInfo.getNumber  += 1;
			}
			else
			{
				getInfo.getNumber  = 0;
			}

			getInfo.getTime     = Time.time;
			getInfo.propsType   = propsType;
		}
	}

	public  string  LevelUpPriceString()
	{
		return  isMaxLevel   ? "Max"    : LevelUpPrice().ToString();      
	}

	public  int     LevelUpPrice()
	{
		// Price rises by 1500 per level: 2000 at level 0, 6500 at level 3, and 0 at the maximum.
		return  isMaxLevel   ? 0        : 2000 + _propsLevel * 1500;
	}

	public  void    LevelUp()
	{
		if (!isMaxLevel)
		{
			_propsLevel++;
			Save();
		}
	}

	public  void    Load()
	{
		// The key is the object name plus "Level", so props with the same name share a level; a
		// missing key reads as 0.
		_propsLevel     = PlayerPrefs.GetInt(gameObject.name + "Level");
	}

	public  void    Save()
	{
		PlayerPrefs.SetInt(gameObject.name + "Level", _propsLevel);
	}


}
