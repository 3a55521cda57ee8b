/*
 * Builds the level as a row of chunk prefabs laid end to end: a village, any unfinished tutorials,
 * then random chunks until maxSpawned are loaded. When the player enters a chunk, DeleteFirst
 * destroys the oldest chunk once two lie behind and appends a new one after the last. Each new
 * chunk comes from one of three difficulty tiers, chosen by a percentage roll whose caps change
 * with the section. The pick skips the three most recent chunk IDs and keeps only the path detail
 * child that matches the section.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnController : MonoBehaviour {
    public float fireBallSpeed;
    public float friendEscapeSpeed;
    public int maxSpawned;
    public GameObject village;
    public GameObject[] tutorialChunks;
    public GameObject[] dif1Chunks;
    public GameObject[] dif2Chunks;
    public GameObject[] dif3Chunks;
    public int[] dif1PercentCap;
    public int[] dif2PercentCap;
    public bool tutorialOngoing;
	
	private GameObject toSpawn;
    private Camera_Movement player; 
    public GameObject bgMan;
	
	/// <summary>
	/// Chunks in left-to-right order, index 0 the oldest; each position is derived from its
	/// neighbour's Width sprite.
	/// </summary>
	List<GameObject> loadedChunks = new List<GameObject>();
	private Vector3 spawnPoint = new Vector3(0,0,0);
	private int speed;

    /// <summary>
    /// IDs of the last three spawned chunks, oldest first; SelectAndSpawn avoids them.
    /// </summary>
    public List<int> cantSpawn = new List<int>();

    /// <summary>
    /// Cumulative roll caps for the current section: a roll below dif1 picks tier 1, below dif2
    /// tier 2, otherwise tier 3.
    /// </summary>
    private int dif1;
    private int dif2;

    /// <summary>
    /// Runs from 1 to 5 and picks the caps and the path detail kept on new chunks.
    /// </summary>
    private int section;
    //Make village

    void Awake()
    {

        dif1 = dif1PercentCap[0];
        dif2 = dif2PercentCap[0];
        section = 1;

        toSpawn = Instantiate(village, this.transform);
        loadedChunks.Add(toSpawn);
        //Make tutorials
        AddTutorial();
        
        // Starts from the current count, so the village and tutorials count toward maxSpawned.
        for (int i = loadedChunks.Count; i < maxSpawned; i++) {
            SelectAndSpawn();
        }
        
        loadedChunks[0].transform.position = spawnPoint;
        // Each chunk's centre sits half its own width past the previous chunk's right edge; widths
        // 20 and 30 with the first at x 0 put the second at 25.
        for (int i = 1; i < loadedChunks.Count;i++) {
			float newXpos = loadedChunks[i-1].transform.position.x + loadedChunks[i-1].transform.FindChild("Width").GetComponent<SpriteRenderer>().bounds.size.x/2 + loadedChunks[i].transform.FindChild ("Width").GetComponent<SpriteRenderer>().bounds.size.x/2;
			loadedChunks[i].transform.position = new Vector3(newXpos, spawnPoint.y, spawnPoint.z);
		}

        player = GameObject.Find("Player").GetComponent<Camera_Movement>();
    }

    void DeleteFirst(GameObject triggeredObj){

        // Each call made while the checkpoint is reached advances one section. Sections 2 to 4
        // read caps at indices 1 to 3, so both cap arrays need four entries, and section 5 keeps
        // section 4's caps.
        if (section < 4 && player.ReachedCheckpoint())
        {
            section++;
            dif1 = dif1PercentCap[section - 1];
            dif2 = dif2PercentCap[section - 1];
            bgMan.GetComponent<BackGroundManager>().NextSection(section);


        }
        else if (section == 4 && player.ReachedCheckpoint())
        {
            section++;
            bgMan.GetComponent<BackGroundManager>().NextSection(section);

        }



        // Index of the triggered chunk; it stays 0 when the chunk is at index 0 or no longer in
        // the list.
        int scan = 0;
        for (int i = 1; i < loadedChunks.Count; i++)
        {
            if (loadedChunks[i] == triggeredObj) {
                scan = i;
            }
        }

        // The oldest chunk is dropped only once the player enters a chunk with two others behind
        // it, so the chunk just left stays loaded.
        if (scan - 2 >= 0) {
            Destroy(loadedChunks[0]);
            loadedChunks.RemoveAt(0);
            if (loadedChunks.Count < maxSpawned)
            {
                SelectAndSpawn();
                // After SelectAndSpawn appends, the new chunk is last and is placed flush after
                // the one before it, as in Awake.
                float newXpos = loadedChunks[loadedChunks.Count - 2].transform.position.x + loadedChunks[loadedChunks.Count - 2].transform.FindChild("Width").GetComponent<SpriteRenderer>().bounds.size.x / 2 + loadedChunks[loadedChunks.Count - 1].transform.FindChild("Width").GetComponent<SpriteRenderer>().bounds.size.x / 2;
                loadedChunks[loadedChunks.Count - 1].transform.position = new Vector3(newXpos, spawnPoint.y, spawnPoint.z);

            }
        }

    }

    //Instatiate from correct difficulty prefab list
    void SelectAndSpawn() {
        int index = 0;
        List<int> tempList = new List<int>() ;
        // Integer Random.Range excludes its max, so the roll is 0 to 100; with dif1 50 and dif2
        // 80, a roll of 30 picks tier 1, 65 tier 2 and 90 tier 3.
        int randomised = Random.Range(0, 101);
        if (randomised < dif1)
        {
            // With history present, chunk IDs are listed in prefab order and drawn again until one
            // not among the recent IDs comes up; then the first prefab carrying that ID is
            // instantiated.
            if (cantSpawn.Count > 1)
            {
                
                for (int i = 0; i < dif1Chunks.Length; i++)
                {
                    tempList.Add(dif1Chunks[i].GetComponent<ChunkID>().chunkID);
                }
                index = Random.Range(0, tempList.Count);
                while (cantSpawn.Contains(tempList[index]))
                {
                    index = Random.Range(0, tempList.Count);
                }

                for (int i = 0; i < dif1Chunks.Length; i++)
                {
                    if (dif1Chunks[i].GetComponent<ChunkID>().chunkID == tempList[index])
                    {
                        toSpawn = Instantiate(dif1Chunks[i], this.transform);
                        break;
                    }
                }

            }
            else
            {
                toSpawn = Instantiate(dif1Chunks[Random.Range(0, dif1Chunks.Length)], this.transform);
            }
            
        }
        else if(randomised < dif2)
        {
            if (cantSpawn.Count > 1) {
                
                for (int i = 0; i < dif2Chunks.Length; i++)
                {
                    tempList.Add(dif2Chunks[i].GetComponent<ChunkID>().chunkID);
                }
                index = Random.Range(0, tempList.Count);
                while (cantSpawn.Contains(tempList[index]))
                {                
                    index = Random.Range(0, tempList.Count);
                }

                for (int i = 0; i < dif2Chunks.Length; i++)
                {
                    if (dif2Chunks[i].GetComponent<ChunkID>().chunkID == tempList[index])
                    {
                        toSpawn = Instantiate(dif2Chunks[i], this.transform);
                        break;
                    }
                }

            }
            else
            {
                toSpawn = Instantiate(dif2Chunks[Random.Range(0, dif2Chunks.Length)], this.transform);
            }
            
        }
        else
        {
            if (cantSpawn.Count > 1)
            {
               
                for (int i = 0; i < dif3Chunks.Length; i++)
                {
                    tempList.Add(dif3Chunks[i].GetComponent<ChunkID>().chunkID);
                }
                index = Random.Range(0, tempList.Count);
                while (cantSpawn.Contains(tempList[index]))
                {
                    index = Random.Range(0, tempList.Count);
                }

                for(int i = 0; i < dif3Chunks.Length; i++)
                {
                    if (dif3Chunks[i].GetComponent<ChunkID>().chunkID == tempList[index]){
                        toSpawn = Instantiate(dif3Chunks[i], this.transform);
                        break;
                    }
                }

                
      

            }
            else
            {
                toSpawn = Instantiate(dif3Chunks[Random.Range(0, dif3Chunks.Length)], this.transform);
                
            }
            
        }

        // Each chunk carries three path detail children; sections 1 and 2 keep PathDetail, section
        // 3 PathDetailBurnt and later sections PathDetailBarren.
        if (section <= 2)
        {
            Destroy(toSpawn.transform.FindChild("PathDetailBurnt").gameObject);
            Destroy(toSpawn.transform.FindChild("PathDetailBarren").gameObject);
        }
        else if (section == 3)
        {
            Destroy(toSpawn.transform.FindChild("PathDetail").gameObject);
            Destroy(toSpawn.transform.FindChild("PathDetailBarren").gameObject);
        }
        else
        {
            Destroy(toSpawn.transform.FindChild("PathDetail").gameObject);
            Destroy(toSpawn.transform.FindChild("PathDetailBurnt").gameObject);
        }

        loadedChunks.Add(toSpawn);
        cantSpawn.Add(toSpawn.GetComponent<ChunkID>().chunkID);
        // Trimming at four keeps the three most recent IDs.
        if (cantSpawn.Count == 4)
        {
            cantSpawn.RemoveAt(0);
        }
        
    }
    public float GetFireBallSpeed()
    {
        return fireBallSpeed;
    }
    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a missing key, so on a first run every tutorial chunk is
    /// added, in fixed order after the village; Pause.ResetTutorials zeroes the same keys.
    /// </summary>
    private void AddTutorial()
    {
        tutorialOngoing = false;
        if (PlayerPrefs.GetInt("JumpTutorial") == 0)
        {
            toSpawn = Instantiate(tutorialChunks[0], this.transform);
            loadedChunks.Add(toSpawn);
            tutorialOngoing = true;
        }
        if (PlayerPrefs.GetInt("DuckTutorial") == 0)
        {
            toSpawn = Instantiate(tutorialChunks[1], this.transform);
            loadedChunks.Add(toSpawn);
            tutorialOngoing = true;
        }
        if (PlayerPrefs.GetInt("GeyserTutorial") == 0)
        {
            toSpawn = Instantiate(tutorialChunks[2], this.transform);
            loadedChunks.Add(toSpawn);
            tutorialOngoing = true;
        }
        if (PlayerPrefs.GetInt("SaveFriendTutorial") == 0)
        {
            toSpawn = Instantiate(tutorialChunks[3], this.transform);
            loadedChunks.Add(toSpawn);
            tutorialOngoing = true;
        }
    }
}
