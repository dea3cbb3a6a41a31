/*
 * Tracks one mission at a time, chosen by myMisId. GetMission picks a random goal and reward,
 * Update shows progress and marks the goal complete once it is reached, and SetMission then pays
 * the reward into the GameManager on the same GameObject and clears the mission. This code only
 * reads and resets the current counts.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionManager : MonoBehaviour
{

    /// <summary>
    /// 0 means no mission, 1 collect objects and 2 defeat animals; 3 is accepted but sets no goal
    /// and no progress check.
    /// </summary>
    public int myMisId;

    public int objectMax;
    public int objectCurrent;

    public int killMax;
    public int killCurrent;

    public int misCount;

    public Text misText;
    public Text misProgress;
    public Text misCountText;

    /// <summary>
    /// Set by Update when the goal is reached; SetMission acts only while it is true and then
    /// clears it.
    /// </summary>
    bool misComplete;

    public GameObject misWindow;
    public GameObject misBtn;
    
    void Start()
    {
        misText.text = "Mission doesn't exist";
        misProgress.text = "?/?";
        misCountText.text = "0";
    }

    void Update()
    {
        if(myMisId == 1)
        {
            if (!misComplete)
            {
                misProgress.text = objectCurrent.ToString() + "/" + objectMax.ToString();
                // Once complete, SetMission zeroes the counts and myMisId, so this check does not
                // fire again.
                if (objectCurrent >= objectMax)
                {
                    misComplete = true;
                    SetMission();

                }
            }
        }

        if (myMisId == 2)
        {
            if (!misComplete)
            {
                misProgress.text = killCurrent.ToString() + "/" + killMax.ToString();
                if (killCurrent >= killMax)
                {
                    misComplete = true;
                    SetMission();

                }
            }
        }
    }

    public void SetMission()
    {
        // A call made before completion does nothing, so the reward is paid only once per finished
        // mission.
        if (misComplete)
        {
            if (myMisId == 1)
            {
                objectCurrent = 0;
                objectMax = 0;
            }
            else if (myMisId == 2)
            {
                killCurrent = 0;
                killMax = 0;
            }
            else if (myMisId == 3)
            {

            }
            // Needs a GameManager on this same GameObject.
            GetComponent<GameManager>().playerInfo.xpCurrency += misCount;
            misText.text = "No task";
            misProgress.text = "?/?";
            misCountText.text = "0";

            myMisId = 0;
            misComplete = false;        
        }
    }


    public void GetMission(int id,string animalName)
    {
        // Needs an object named "GameManager" that carries a PlayerController.
        GameObject.Find("GameManager").GetComponent<PlayerController>().SoundPlay("soundMissionActive");
        myMisId = id;
        if(myMisId != 0)
        {
            if (myMisId == 1)
            {
                // Integer Random.Range excludes the upper bound, so object goals run from 5 to 10
                // and are worth 500 to 1000.
                objectMax = Random.Range(5, 11);
                misCount = objectMax * 100;
                misText.text = "Collected " + objectMax.ToString() + " objects";
                misCountText.text = misCount.ToString();
            }
            else if (myMisId == 2)
            {
                // Kill goals run from 1 to 5 and are worth 125 to 625.
                killMax = Random.Range(1,6);
                misCount = killMax * 125;
                misText.text = "Defent " + killMax.ToString()+ " "+animalName;
                misCountText.text = misCount.ToString();
            }
            else if (myMisId == 3)
            {

            }
        }
        else
        {
            // Passing 0 clears both progress counts.
            killCurrent = 0;
            objectCurrent = 0;
        }
    }
}
