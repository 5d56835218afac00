/*
 * Sets a level button's lock and saved stars at start. Its parent's name is the 1-based map number
 * and its own name the 1-based mission number, checked with the same unlock rule as mission
 * selection.
 */
using UnityEngine;

public class LevelButtonsScript : MonoBehaviour 
{
	public GameObject lockSprite;
	public LevelUIStarController starsFilled;

	void Awake()
	{
	}

	// Use this for initialization
	void Start () 
	{
		int mapId= int.Parse(transform.parent.name)-1;
		int missionId = int.Parse(name)-1;
	
		if(mapId<Game.currentUnlockedMap || mapId==Game.currentUnlockedMap&&(missionId <= Game.currentUnlockedMission))
		{
			lockSprite.SetActive(false);
			int mStar = Game.LoadStarValue(mapId,missionId);
			starsFilled.EnableStars(mStar);
		}
		else
		{
			starsFilled.DisableStars();
		}

		// Mission index 14 loses its lock for every map up to the current one, whatever the
		// mission progress.
		if(mapId<=Game.currentUnlockedMap && missionId==14)
		{
			lockSprite.SetActive(false);
		}
	}
}
