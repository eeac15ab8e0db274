/*
 * Loads level prefabs and sets their time limit, scores glove hits, and starts or ends a match.
 * The level list at GameStats.LevelNo supplies one prefab at random; the time limit comes from
 * AdsInterface when it has an entry for the level, otherwise from the level itself. EndGame
 * destroys the level, resets the camera and calls Game.OnEnd, while StartGame resets stats and
 * loads a level unless m_dontLoadLevel is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public Level m_loadedLevel;
    private float m_defaultTime = 10f;
	public int m_hardLevelStartIndex;
	
	public static bool m_GGPSAuthenticate;
    [Serializable]
    public class Lvl
    {
        public GameObject m_levelPrefab;
    }

    [Serializable]
    public class LvlList
    {
        public List<Lvl> m_levels;
    }

    public List<LvlList> m_levelLists = new List<LvlList>();
	
    public static bool m_dontLoadLevel = false;
	
    /// <summary>
    /// The ad button is hidden when the stored m_AdFree flag equals 1; Init runs 0.1 seconds later
    /// through a name-based Invoke.
    /// </summary>
    void Start()
    {
        GameHandler.Instance.Register(this);
        if (PlayerPrefs.GetInt("m_AdFree") == 1)
        {
            GameObject.Find("ButtonDisableAds").SetActive(false);
        }
        Invoke("Init", 0.1f);

    }
    void Init()
    {
		
		AdsInterface.SharedInstance();
		m_GGPSAuthenticate = true;
    }

    /// <summary>
    /// Past the last list, play wraps to m_hardLevelStartIndex; with 5 lists and index 3, LevelNo 4
    /// becomes 5, which is not below 5, so it resets to 3.
    /// </summary>
    public void LevelComplete()
    {

        //ADDED FOR LOOPING PURPOSES
        GameHandler.Instance.GameStats.LevelNo++;
		
        if (GameHandler.Instance.GameStats.LevelNo >= m_levelLists.Count)
        {
            GameHandler.Instance.GameStats.LevelNo = m_hardLevelStartIndex;
		
        }
        LoadLevel();
    }
	
	
	public void EndGame()
	{
		if(m_loadedLevel != null)
        {
            Destroy(m_loadedLevel.gameObject);
            m_loadedLevel = null;
        }
		
		// Puts the main camera back at m_CamPos with a fixed rotation before the game is told it
		// has ended.
		Camera.main.transform.position = GameHandler.Instance.Game.m_CamPos.transform.position;
		Camera.main.transform.eulerAngles = new Vector3(4.51799f,-180,0);
		
		GameHandler.Instance.Game.OnEnd();
	}

    /// <summary>
    /// With m_dontLoadLevel set, stats are not reset and the current level stays, but Game.OnStart
    /// still runs.
    /// </summary>
    public void StartGame()
    {
		if(!m_dontLoadLevel)
		{
			GameHandler.Instance.GameStats.Reset();
        	LoadLevel();
		}
        GameHandler.Instance.Game.OnStart();
    }

    public void GloveWasHit(Glove glove)
    {
		
		print("1");
        // The m_hit flag makes each glove score only once, however many hits it receives.
        if (glove.m_hit)
        {
            return;
        }
		
		print("2");
        glove.m_hit = true;
        glove.OnHit();
        GameHandler.Instance.GameStats.IncreaseScore(glove.m_score);
        m_loadedLevel.GloveWasHit(glove);
    }
	

    public void LoadLevel()
    {
		if(m_dontLoadLevel)
			return;
		
        if (m_loadedLevel != null)
        {
            Destroy(m_loadedLevel.gameObject);
        }

		// Cleared for each new level; GameIdle.OnExit sets it again when the player first leaves
		// idle.
		GameHandler.Instance.Game.m_timerStarted = false;
        LvlList curList = m_levelLists[GameHandler.Instance.GameStats.LevelNo];
        // The integer Random.Range excludes its maximum, so any prefab index from 0 to Count-1 can
        // be chosen.
        int randomLevel = UnityEngine.Random.Range(0, curList.m_levels.Count);
        GameObject obj = Instantiate(curList.m_levels[randomLevel].m_levelPrefab) as GameObject;
      
        m_loadedLevel = obj.GetComponent<Level>();

        Debug.Log("Level_No after Send: " + m_loadedLevel.m_lvlNo);
		

        // Level numbers are treated as 1-based: m_lvlNo 3 reads timings element 2, and the bound
        // check uses less-or-equal for that reason.
        if (AdsInterface.SharedInstance() != null && AdsInterface.SharedInstance().m_levelTimings != null && m_loadedLevel.m_lvlNo <= AdsInterface.SharedInstance().m_levelTimings.Count)
        {
            Debug.Log("Level_No Before Send: " + m_loadedLevel.name);
            GameHandler.Instance.GameStats.Timer = AdsInterface.SharedInstance().m_levelTimings[m_loadedLevel.m_lvlNo - 1];
            Debug.Log("Level_No after Send: " + m_loadedLevel.m_lvlNo);
            m_loadedLevel.m_time = GameHandler.Instance.GameStats.Timer;
        }
        else
        {
            GameHandler.Instance.GameStats.Timer = m_loadedLevel.m_time;
        }


        if (m_loadedLevel == null)
            Debug.LogError("Level script not attached to level " + obj.name);
        else
            Debug.Log("Loaded level " + m_loadedLevel.name);
    }

    void Update()
    {
    }
}
