/*
 * Turns scene objects tagged neutral into allies at level start, moves them to StartPos, and
 * spawns MyChildren copies of hChild as allies. hChild is switched to the ally setup just before
 * each Instantiate and switched back right after, so each clone starts as an ally while hChild
 * itself is left neutral. allyDies turns one ally back to neutral. When the player's health
 * reaches zero, every ally is moved back to StartPos after a delay.
 */
using UnityEngine;
using System.Collections;

public class AllayManager : MonoBehaviour
{

    GameObject[] allys;
    public Transform StartPos;
    PlayerController pl;
    public GameObject hChild;

    // Use this for initialization
    void Start()
    {
        pl = PlayerController.Instance;
        allys = GameObject.FindGameObjectsWithTag("neutral");
        // Expects at least MyAlly objects tagged neutral in the scene, since allys is indexed
        // directly up to that count.
        for (int i = 0; i < GameManager.Instance.playerInfo.MyAlly; i++) {
            allys[i].GetComponent<allyScript>().isAlly = true;
            allys[i].transform.position = StartPos.position;
            allys[i].GetComponent<SphereCollider>().enabled = true;
            allys[i].tag = "ally";
            // Allies that are not children get the flag whenever MyChildren is above zero; each
            // pass of the inner loop sets the same value.
            if (!allys[i].GetComponent<allyScript>().iAmYourChild){
                for (int j = 0; j < GameManager.Instance.playerInfo.MyChildren; j++) {
                    allys[i].GetComponent<allyScript>().iFuckedWithYou = true;
                }
            }
        }
        for (int i = 0; i < GameManager.Instance.playerInfo.MyChildren; i++)
        {
            allyScript child = hChild.GetComponent<allyScript>();
            child.iAmYourChild = true;
            child.isAlly = true;
            child.iFuckedWithYou = true;
            hChild.GetComponent<SphereCollider>().enabled = true;
            hChild.GetComponent<CapsuleCollider>().radius = 1.4f;
            hChild.GetComponent<CapsuleCollider>().center = new Vector3(0, 1.7f, 0.27f);
            hChild.tag = "ally";
            Instantiate(hChild, StartPos.transform.position, StartPos.transform.rotation);
            child.iAmYourChild = false;
            child.isAlly = false;
            child.iFuckedWithYou = false;
            hChild.GetComponent<SphereCollider>().enabled = false;
            hChild.GetComponent<CapsuleCollider>().radius = 0.8f;
            hChild.GetComponent<CapsuleCollider>().center = new Vector3(0, 0.86f, 0.27f);
            hChild.tag = "neutral";
        }
    }

    public void allyDies()
    {
        // Takes whichever ally-tagged object FindGameObjectWithTag returns and does nothing when
        // no ally is left.
        GameObject ally = GameObject.FindGameObjectWithTag("ally");
        if (ally != null)
        {
            ally.transform.position = StartPos.position;
            ally.gameObject.tag = "neutral";
            ally.GetComponent<allyScript>().isAlly = false;
        }
        
    }

    void Update()
    {
        if (pl.healthCurrent <= 0)
        {
            // Re-collects allies on every frame while health is at or below zero, so each death()
            // call moves the list gathered on that frame.
            allys = GameObject.FindGameObjectsWithTag("ally");
            StartCoroutine(death());
        }
    }
    IEnumerator death()
    {
        yield return new WaitForSeconds(1.3f);
        foreach (GameObject ally in allys)
        {
            ally.transform.position = StartPos.position;
        }
    }
}
