/*
 * Builds the road as a chain of terrain blocks taken from the theme array for the saved currmap,
 * and places traffic and enemy cars ahead of the player. Each new block is placed from spawnPoint,
 * which then moves to the world position of the block's fourth child so the next block attaches
 * after it. Start lays one block at the origin and six more after it. CarSpawn and EnemySpawn
 * place cars relative to the player's current z. EnemySpawn acts only while needtospawn is true
 * and timer is below 0.
 */
using UnityEngine;

public class MapGenerator : MonoBehaviour
{
    [Header("Блоки террейна Джунгли")]
    public GameObject[] block_Jungle;
    [Header("Блоки террейна Winter")]
    public GameObject[] block_Winter;
    [Header("Блоки террейна Desert")]
    public GameObject[] block_Desert;
    [Header("Блоки террейна Grass")]
    public GameObject[] block_Grass;
    [Header("Машины")]
    public GameObject[] botsCar;
    public GameObject[] EnemyCar;

    public bool needtospawn;
    /// <summary>
    /// Marks where the next block goes; every placed block moves it to that block's fourth child.
    /// </summary>
    Vector3 spawnPoint = Vector3.zero;
    Transform player;

    /// <summary>
    /// Lane x positions: indices 0 and 1 are on the positive side, and indices 2 and 3 are on the
    /// negative side.
    /// </summary>
    float[] line = new float[] { 6.5f, 2.5f, -2.5f, -6.5f };
    /// <summary>
    /// Counts down in Update; EnemySpawn waits until it is below 0.
    /// </summary>
    public float timer;

    void Start()
    {
        timer = 0;
        needtospawn = true;
        player = GameObject.FindGameObjectWithTag("Player").transform;
        SpawnFirst();
        // Together with SpawnFirst, this lays seven blocks before play starts.
        for (int i = 0; i < 6; i++)
        {
            Spawn();
        }
    }

    void Update()
    {
        timer -= Time.deltaTime;
    }

    public void Spawn()
    {
        // currmap 0 to 3 selects Winter, Grass, Desert and Jungle; any other value places nothing
        // and leaves spawnPoint unchanged.
        if (PlayerPrefs.GetInt("currmap") == 3)
        {
            // Blocks after the first start 20 units beyond the previous anchor along z.
            GameObject block = Instantiate(block_Jungle[Random.Range(0, block_Jungle.Length)], new Vector3(spawnPoint.x, spawnPoint.y, spawnPoint.z + 20),
            Quaternion.Euler(270, -90, 0));
            // GetChild(3) needs each block prefab to have at least four children; the fourth marks
            // where the next block begins.
            spawnPoint = new Vector3(block.transform.GetChild(3).position.x, block.transform.GetChild(3).position.y, block.transform.GetChild(3).position.z);
        }

        if (PlayerPrefs.GetInt("currmap") == 0)
        {
            GameObject block = Instantiate(block_Winter[Random.Range(0, block_Winter.Length)], new Vector3(spawnPoint.x, spawnPoint.y, spawnPoint.z + 20),
            Quaternion.Euler(270, -90, 0));
            spawnPoint = new Vector3(block.transform.GetChild(3).position.x, block.transform.GetChild(3).position.y, block.transform.GetChild(3).position.z);
        }

        if (PlayerPrefs.GetInt("currmap") == 2)
        {
            GameObject block = Instantiate(block_Desert[Random.Range(0, block_Desert.Length)], new Vector3(spawnPoint.x, spawnPoint.y, spawnPoint.z + 20),
            Quaternion.Euler(270, -90, 0));
            spawnPoint = new Vector3(block.transform.GetChild(3).position.x, block.transform.GetChild(3).position.y, block.transform.GetChild(3).position.z);
        }

        if (PlayerPrefs.GetInt("currmap") == 1)
        {
            GameObject block = Instantiate(block_Grass[Random.Range(0, block_Grass.Length)], new Vector3(spawnPoint.x, spawnPoint.y, spawnPoint.z + 20),
            Quaternion.Euler(270, -90, 0));
            spawnPoint = new Vector3(block.transform.GetChild(3).position.x, block.transform.GetChild(3).position.y, block.transform.GetChild(3).position.z);
        }
    }
    public void SpawnFirst()
    {
        if (PlayerPrefs.GetInt("currmap") == 3)
        {
            // Unlike in Spawn, the first block sits exactly on spawnPoint with no 20-unit gap.
            GameObject block = Instantiate(block_Jungle[Random.Range(0, block_Jungle.Length)], new Vector3(spawnPoint.x, spawnPoint.y, spawnPoint.z),
            Quaternion.Euler(270, -90, 0));
            spawnPoint = new Vector3(block.transform.GetChild(3).position.x, block.transform.GetChild(3).position.y, block.transform.GetChild(3).position.z);

        }

        if (PlayerPrefs.GetInt("currmap") == 0)
        {
            GameObject block = Instantiate(block_Winter[Random.Range(0, block_Winter.Length)], new Vector3(spawnPoint.x, spawnPoint.y, spawnPoint.z),
            Quaternion.Euler(270, -90, 0));
            spawnPoint = new Vector3(block.transform.GetChild(3).position.x, block.transform.GetChild(3).position.y, block.transform.GetChild(3).position.z);

        }

        if (PlayerPrefs.GetInt("currmap") == 2)
        {
            GameObject block = Instantiate(block_Desert[Random.Range(0, block_Desert.Length)], new Vector3(spawnPoint.x, spawnPoint.y, spawnPoint.z),
            Quaternion.Euler(270, -90, 0));
            spawnPoint = new Vector3(block.transform.GetChild(3).position.x, block.transform.GetChild(3).position.y, block.transform.GetChild(3).position.z);

        }

        if (PlayerPrefs.GetInt("currmap") == 1)
        {
            GameObject block = Instantiate(block_Grass[Random.Range(0, block_Grass.Length)], new Vector3(spawnPoint.x, spawnPoint.y, spawnPoint.z),
            Quaternion.Euler(270, -90, 0));
            spawnPoint = new Vector3(block.transform.GetChild(3).position.x, block.transform.GetChild(3).position.y, block.transform.GetChild(3).position.z);
        }
    }

    public void CarSpawn()
    {
        for (var i = 0; i < Random.Range(0, 4); i++)
        {
            // A coin flip picks a side of the road, then Random.Range(0, 2) or Random.Range(2, 4)
            // picks one of that side's two lanes, since integer ranges exclude the top.
            int randomLine = Random.Range(0, 2);
            if (randomLine == 0)
            {
                // Bots appear 150 to 300 units ahead of the player, shifted sideways by up to 1
                // unit.
                Instantiate(botsCar[Random.Range(0, botsCar.Length)],
                   new Vector3(line[Random.Range(0, 2)] + Random.Range(0f, 1f), 0f, player.position.z + Random.Range(150f,300f)),
                   Quaternion.Euler(0, 0, 0));
            }
            else
            {
                Instantiate(botsCar[Random.Range (0,botsCar.Length)],
                    new Vector3(line[Random.Range(2, 4)]+Random.Range(0f,1f),0f,player.position.z + Random.Range(150f, 300f)),
                    Quaternion.Euler(0, 0, 0));
            }
        }
    }

    public void EnemySpawn()
    {
        // The flag and the countdown both have to allow the spawn.
        if (needtospawn && timer < 0)
        {
            for (var i = 0; i < 1; i++)
            {
                int randomLine = Random.Range(0, 2);
                if (randomLine == 0)
                {
                    // Enemies use only the inner lanes, 2.5 or -2.5, and appear 40 to 59 units
                    // ahead.
                    Instantiate(EnemyCar[Random.Range(0, EnemyCar.Length)],
                       new Vector3(line[Random.Range(1, 2)] + Random.Range(0f, 1f), 0f, player.position.z + (Random.Range(40,60))),
                       Quaternion.Euler(0, 0, 0));
                }
                else
                {
                    Instantiate(EnemyCar[Random.Range(0, EnemyCar.Length)],
                        new Vector3(line[Random.Range(2, 3)] + Random.Range(0f, 1f), 0f, player.position.z + (Random.Range(40, 60))),
                        Quaternion.Euler(0, 0, 0));
                }
            }
            // needtospawn stays false until another caller sets it again, so each reset allows one
            // enemy.
            needtospawn = false;
        }
    }
}
