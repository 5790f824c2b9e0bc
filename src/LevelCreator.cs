using System;
using System.Collections.Generic;
using UnityEngine;
public class LevelChunk{
    public int[,] grid;
    public int grade;
    public int height;

    public LevelChunk(int[,] grid, int grade) {
        this.grid = grid;
        this.grade = grade;
        height = grid.GetLength(1);
    }
}

public struct Slot{
    public int i;
    public int j;

    public Slot(int i, int j) {
        this.i = i;
        this.j = j;
    }


}

public class LevelCreator : MonoBehaviour {
    //Constants
    public static int LEVEL_WIDTH = 28;
    public static int LEVEL_HEIGHT = 50;
    public static int FLOOR_HEIGHT = 25;
    public const float BLOCK_SIZE = 0.5f;
    //How many enemies per floor
    private static int ENEMIES_PER_FLOOR = 2;
    //How many bonuses per floor
    private static int BONUSES_PER_FLOOR = 2;
    //How many bubbles per floor
    private static int BUBBLES_PER_FLOOR = 4;
    //Debug
    private const bool SHOW_SLOTS = false;
    //Debug
    private const bool OPEN_CEILING = true; 
    //Slow debug
    private const bool UP_FOREVER = true;
    //Adapt the platform rarity to the height of the level. More diversity.
    private const float PLATFORM_DIVERSITY_MULTIPLIER = 1.0f;
    //Adapt the enemy rarity to the height of the level. More diversity.
    private const float ENEMY_DIVERSITY_MULTIPLIER = 0.8f;
    //Prefabs
    public GameObject playerPrefab;
    public GameObject blockPrefab;
    public GameObject bubblePrefab;
    public GameObject[] inBubbleProjectilePrefabs;
    public Material[] blockMaterials;
    public GameObject wallBlockPrefab;
    public GameObject heightTextPrefab;

    //Enemies
    public GameObject[] enemyPrefabs;

    //Bonuses
    public GameObject bonusPrefab;

    //Level chunks loaded from the resources
    public List<LevelChunk> chunkPrefabs; 

    //Debug
    public GameObject debugTextPrefab;

    //Debug
    public GameObject bossGo;

    //For each floor, the agents to spawn
    public List<Agent>[] agentsToSpawn;

    //In what floor the player is now
    private int currentFloor;

    //Gui
    public GameObject playerGuiPrefab;


    //Each slot is 0.5 meters
    public float blockSpan = 0.5f;
    public float wallBlockSpan = 1.0f;

    //The level matrix. 0 means no block, >=1 means a block. 
    //The higher the number, the 'more' block it is
    //For example: a player can stand on block with value 5, but not on a block with value 0 
    public static int[,] levelMatrix;

    //Check if given slot is solid or free
    public static int getSlotValue(int i, int j) {
        //If i,j outside of bound in x then it is a wall anyway..
        if(i < 0 || i >= LEVEL_WIDTH) {
            // Columns outside the grid count as solid so nothing is sent through the side walls.
            return 1;
        }

        //If i,j outside of bound in y then do not care
        if(j < 0) {
            // Below row 0 counts as solid, acting as the ground under the tower.
            return 1;
        }

        //If i,j outside of bound in y then do not care
        if(j >= LEVEL_HEIGHT) {
            // Above the top row counts as free, so agents can leave upwards.
            return 0;
        }
       //Return the value of the given slot
        return levelMatrix[i, j];
    }

    public static int getSlotValue(Vector3 pos) {
        Slot slot = getSlot(pos);
        return getSlotValue(slot.i, slot.j);
    }

    public static int getSlotValue(Slot slot) {
        return getSlotValue(slot.i, slot.j); 
    }

    //Get i, j, of a block of given pos
    public static Slot getSlot(Vector3 pos) {
        Slot retData = new Slot();
        // Slot i is the world x divided by the 0.5 block size, rounded after a half-slot offset,
        // then shifted so x = 0 maps to column LEVEL_WIDTH/2. Example: x = 1.0 gives round(2.5) +
        // 14; Mathf.RoundToInt rounds halves to even, so that is 2 + 14 = 16.
        retData.i = Mathf.RoundToInt(pos.x / BLOCK_SIZE + 0.5f) + LEVEL_WIDTH / 2;
        // Same rounding on y with no shift, so row 0 sits at the tower bottom. Example: y = 2.0
        // gives round(4.5) = 4.
        retData.j = Mathf.RoundToInt(pos.y / BLOCK_SIZE + 0.5f);
        return retData;
    }


    /// <summary>
    /// Keeps the previous direction and only overrides an axis when the neighbouring slots say so.
    /// Y is never set to -1 here: with only the slot below free, the old y is kept.
    /// </summary>
    public static Vector3 getWindDirection(Vector3 lastWindDir, Vector3 currentPos) {
        Slot slot =  getSlot(currentPos);
        Vector3 dirWind = lastWindDir;

        bool right = false,
        left = false,
        up = false,
        down = false;
            if( getSlotValue(slot.i + 1, slot.j) == 0 ) {
                right = true;
            }
            if( getSlotValue(slot.i - 1, slot.j) == 0 ) {
                left = true;
            }

            if( !right && !left ) {
                dirWind.x = 0;                  
            }
            else if(right && !left) {
                dirWind.x = 1;
            }
            else if(left && !right) {
                dirWind.x = -1;
            }
            else {
                // Both sides free: pick a side at random.
                dirWind.x = UnityEngine.Random.value > 0.5f ? 1 : -1;
            }

            if( getSlotValue(slot.i, slot.j + 1) == 0 ) {
                up = true;
            }
            if( getSlotValue(slot.i, slot.j - 1) == 0 ) {
                down = true;
            }

            if( !up && !down ) {
                dirWind.y = 0;                    
            }
            else if(up) {
                 dirWind.y = 1;
            }
        return dirWind;

    }

	/// <summary>
	/// Players are created before the grid is allocated; only the static player setup runs before
	/// them.
	/// </summary>
	public void createLevel() {
        //Sets the global variables, score = 0 etc
        Player.initAllPlayers();
        //Create players
        for(int i=0;i<StartGame.nPlayers;i++)
            createPlayer(i);

        //Load all the chunks
        loadChunks();

        // The height is fixed at 20 floors here, overwriting the static default, so nFloors is 20
        // and the grid is 28 by 500.
        LEVEL_HEIGHT = FLOOR_HEIGHT * 20;
        int nFloors = LEVEL_HEIGHT/FLOOR_HEIGHT;
        //Create the level grid: 0 means free, 1 means block
        levelMatrix = new int[LEVEL_WIDTH, LEVEL_HEIGHT];

        //Create side walls
        for(int j = 0; j < LEVEL_HEIGHT + 20; j += 2) {
            //Left side blocks
            float x, y = j * blockSpan + (blockSpan / 2.0f);
            x = (-1- LEVEL_WIDTH / 2 - this.transform.localScale.x / 2.0f) * blockSpan;
            GameObject wallBlock = Instantiate(wallBlockPrefab);
            wallBlock.transform.position = new Vector3(x, y, 0);
            wallBlock.transform.parent = this.transform;

            //Right side blocks
            x = (LEVEL_WIDTH / 2 + this.transform.localScale.x / 2.0f ) * blockSpan;
            wallBlock = Instantiate(wallBlockPrefab);
            wallBlock.transform.position = new Vector3(x, y, 0);
            wallBlock.transform.parent = this.transform;
        }


        // This needs chunkPrefabs loaded and levelMatrix allocated, so it must come after both.
        buildAdaptiveTower();


        //Create debug stuff
        for(int j = 0; j < LEVEL_HEIGHT; j += FLOOR_HEIGHT) {
            float x = -10;
            float y = j * blockSpan;
            GameObject block = Instantiate(heightTextPrefab);
            block.transform.position = new Vector3(x, y, 0);
            block.transform.parent = this.transform;
            block.GetComponent<TextMesh>().text = "lvl " + j/FLOOR_HEIGHT;
        }

        //Create enemies
        agentsToSpawn = new List<Agent>[nFloors];

        // Floor 0 gets no enemies, so agentsToSpawn[0] stays null.
        for(int floor = FLOOR_HEIGHT; floor < LEVEL_HEIGHT; floor += FLOOR_HEIGHT) {
            int levelNumber = floor/FLOOR_HEIGHT;
            agentsToSpawn[levelNumber] = new List<Agent>();
            for(int i = 0; i < ENEMIES_PER_FLOOR; i++) {
                GameObject enemyGo = chooseEnemy(levelNumber);
                Vector3 posGo = getAvailablePosition(levelNumber);

                GameObject handle = Instantiate(enemyGo);
                handle.transform.parent = this.transform;
                handle.SetActiveRecursively(false);
                handle.transform.position = posGo;
                agentsToSpawn[levelNumber].Add(handle.GetComponent<Enemy>());
            }
        }


        // The boss is added to the top floor's list, so the loop above must already have created
        // that list.
        bossGo.SetActiveRecursively(false);
        agentsToSpawn[nFloors-1].Add(bossGo.GetComponent<Enemy>());

        //Create bonuses
        float bonusRandomChance = 0.7f; //Spawn bonus if Random.value is > than bonusRandomChance
        for(int floor = 0; floor < LEVEL_HEIGHT; floor += FLOOR_HEIGHT ) {
            int levelNumber = floor/FLOOR_HEIGHT;
            // The test is <=, so each floor tries BONUSES_PER_FLOOR + 1 times, each with a 30%
            // chance.
            for(int i = 0; i <= BONUSES_PER_FLOOR; i++) {
                if(UnityEngine.Random.value > bonusRandomChance) {
                    Vector3 posGo = getAvailablePosition(levelNumber);
                    GameObject handle = Instantiate(bonusPrefab);
                    handle.transform.position = posGo;
                    handle.transform.parent = this.transform;
                }
            }
        }
	}

    //Return a random available position in the current "floor"
    public Vector3 getAvailablePosition(int floor) {
        Vector3 posGo = Vector3.zero;
        while(true) {
            posGo.x = UnityEngine.Random.Range(-5, 5);
            posGo.y = floor * FLOOR_HEIGHT * blockSpan + UnityEngine.Random.Range(1, 8);
            if(getSlotValue(posGo) == 0) {
                break;
            }
        }
        return posGo;
    }

    /// <summary>
    /// Live enemies are queued two floors above the current one (at most on the top floor) and
    /// activate when changeLevel reaches that floor minus one.
    /// </summary>
    public void respawn(Enemy enemy) {
        if(enemy.isDying() || enemy.isDead()) {
            Destroy(enemy.gameObject);
        }
        else {
            int floor = Mathf.Min(currentFloor+2, agentsToSpawn.Length-1);
            agentsToSpawn[floor].Add(enemy);
            enemy.increaseAnger();
            enemy.setInactive();
            enemy.transform.position = getAvailablePosition(floor);
        }

    }

    private GameObject chooseRandomEnemy() {
        return enemyPrefabs[UnityEngine.Random.Range(0, enemyPrefabs.Length)];
    }

    //Choose random enemy with probability depending on current level
    private GameObject chooseEnemy(int currentLevel) {
        float totalProb = 0.0f;
        float[] probPerEnemy = new float[enemyPrefabs.Length];
        
        for(int i = 0; i < enemyPrefabs.Length; i++) {
           Enemy data = enemyPrefabs[i].GetComponent<Enemy>();
           //The probability depends on distance from enemy grade
           float prob = Mathf.Clamp(1.0f/Mathf.Pow(Mathf.Abs(currentLevel - data.grade), 1.25f), 0.0f, 1.0f);
           totalProb += prob;
           probPerEnemy[i] = totalProb;
        }

        float random = UnityEngine.Random.Range(0, totalProb);

        for(int i = 0; i < enemyPrefabs.Length; i++) {
           if(random <= probPerEnemy[i]) {
              return enemyPrefabs[i];
           }

        }
        // Reached only when the running totals miss the roll, for example with no enemy prefabs.
        return null;

    }


    //Load the chunks from csv file into the chunkPrefabs array
    private void loadChunks() {
        //Load csv into string
        FileReader reader = new FileReader();
        reader.openFileFromResources("Chunks");

        //Instantiate the chunks list
        chunkPrefabs = new List<LevelChunk>();
        
        // Each record is a header "height,grade" followed by height rows of LEVEL_WIDTH digits.
        // Lines starting with % are skipped.
        while(true) {
            string line = reader.readLine();
            if(line == null) {
                break;
            }

            // An empty line throws here.
            if(line.Substring(0, 1) == "%") {
                continue;
            }

            string[] values = line.Split(',');

            int height = int.Parse(values[0]);
            int grade = int.Parse(values[1]);
            //height is number of rows
            int[,] grid = new int[LEVEL_WIDTH, height];
            // Rows are read from the top down, so the first text row becomes the highest j.
            for(int j = height - 1; j >= 0; j--) {
                string line2 = reader.readLine();

                for(int i = 0; i < LEVEL_WIDTH; i++) {
                    // Each character is one digit, so slot values range from 0 to 9; a row shorter
                    // than LEVEL_WIDTH throws.
                    grid[i, j] = int.Parse( line2[i].ToString() );
                }
            }
            chunkPrefabs.Add(new LevelChunk(grid, grade));
        }
    }


    //Create a test level with a few platforms
    private void buildSimpleTower() {
        for(int i = 0; i < LEVEL_WIDTH; i++) {
            for(int j = 0; j < LEVEL_HEIGHT; j++) {
                //Remap the x axis to center it
                int newI = i - LEVEL_WIDTH / 2;
                //The y axis is the height, do not remap anything
                int newJ = j;

                if(newJ % 5 == 0) {
                    if(newJ % FLOOR_HEIGHT == 0 || newI < -LEVEL_WIDTH/4 || newI > LEVEL_WIDTH/4 ) {

                        //Build a block at newI, newJ
                        GameObject block = Instantiate(blockPrefab);
                        //Set the position in the 3d world
                        block.transform.position = new Vector3(newI * blockSpan, newJ * blockSpan, 0);
                        block.transform.parent = this.transform;

                        //Save the slot in the block itself
                        block.GetComponent<Block>().setSlot(i, j);
                        //Save the slot in the LevelMatrix
                        levelMatrix[i, j] = 1;
                    }
                }
            }
        }
    }



    /// <summary>
    /// Only cells equal to 1 become blocks. Rows past LEVEL_HEIGHT are cut off, so the last chunk
    /// may be truncated.
    /// </summary>
    private void buildChunk(LevelChunk chunk, int currentHeight, Material blockMaterial) {
        //Read the chunk in grid
        for(int i = 0; i < LEVEL_WIDTH; i++) {
            for(int j = 0; j < chunk.height; j++) {
                //Remap the x axis to center it
                int newI = i - LEVEL_WIDTH / 2;
                int jLevel = currentHeight + j;
                int newJ = jLevel;

                //Break if reached the level limit
                if(jLevel == LEVEL_HEIGHT) {
                    break;
                }

                if(chunk.grid[i, j] == 1) {
                    //Build a block at newI, newJ
                    GameObject block = Instantiate(blockPrefab);
                    block.GetComponent<Block>().model.renderer.material = blockMaterial;
                    //Set the position in the 3d world
                    block.transform.position = new Vector3(newI * blockSpan, newJ * blockSpan, 0);
                    block.transform.parent = this.transform;

                    //Save the slot in the block itself
                    block.GetComponent<Block>().setSlot(i, jLevel);
                    //Save the slot in the LevelMatrix
                    levelMatrix[i, jLevel] = 1;

                }
            }
        }
    }

    private void buildRandomTower() {

        int currentHeight = 0;
        int currentLevel = 0, pastLevel = 0;

        Material currentBlockMaterial = blockMaterials[UnityEngine.Random.Range(0, blockMaterials.Length)];

        //Read the chunk in grid
        while(currentHeight < LEVEL_HEIGHT) {
            pastLevel = currentLevel;
            currentLevel = currentHeight/FLOOR_HEIGHT;

            if(currentLevel != pastLevel) {
                currentBlockMaterial = blockMaterials[UnityEngine.Random.Range(0, blockMaterials.Length)];
            }

            LevelChunk chunk =  chunkPrefabs[UnityEngine.Random.Range(0, chunkPrefabs.Count)];
            buildChunk(chunk, currentHeight, currentBlockMaterial);

            currentHeight += chunk.height;
        }
    }

    private void buildAdaptiveTower() {

        int currentHeight = 0;
        int currentLevel = 0, pastLevel = 0;

        Material currentBlockMaterial = blockMaterials[UnityEngine.Random.Range(0, blockMaterials.Length)];


        //Build floor
        buildChunk(chunkPrefabs[0], currentHeight, currentBlockMaterial);
        currentHeight += chunkPrefabs[0].height;


        //Read the chunk in grid
        while(currentHeight < LEVEL_HEIGHT) {
            pastLevel = currentLevel;
            // A new material is drawn each time the stack crosses into a new floor.
            currentLevel = currentHeight/FLOOR_HEIGHT;

            if(currentLevel != pastLevel) {
                currentBlockMaterial = blockMaterials[UnityEngine.Random.Range(0, blockMaterials.Length)];
            }

            LevelChunk chunk =  choosePlatform(currentLevel);
            buildChunk(chunk, currentHeight, currentBlockMaterial);

            currentHeight += chunk.height;
        }
    }

      //Choose random platform with probability depending on current level
    private LevelChunk choosePlatform(int currentLevel) {
        float totalProb = 0.0f;
        float[] probPerPlatform = new float[chunkPrefabs.Count];
        
        //Choose only platforms after the first one, which is a floor
        for(int i = 1; i < chunkPrefabs.Count; i++) {
           LevelChunk platform = chunkPrefabs[i];
           //The probability depends on distance from platform grade
           float prob = Mathf.Clamp(1.0f/Mathf.Pow(Mathf.Abs(currentLevel - platform.grade), PLATFORM_DIVERSITY_MULTIPLIER), 0.0f, 1.0f);
           totalProb += prob;
           probPerPlatform[i] = totalProb;
        }

        float random = UnityEngine.Random.Range(0, totalProb);

        for(int i = 1; i < chunkPrefabs.Count; i++) {
           if(random <= probPerPlatform[i]) {
              return chunkPrefabs[i];
           }
        }
        // A null result reaches buildChunk and fails there, so the file must hold at least two
        // chunks.
        return null;

    }

    //Respawn enemies in currentLevel+1
    //Put a player in a platform in this level
    public void changeLevel(int level) {
        currentFloor = level;
        if(level+1 >= agentsToSpawn.Length) return; // the top floor: nothing above to wake
        foreach(Agent agent in agentsToSpawn[level+1]) {
            agent.setActive();
            if(agent as Player) {
                (agent as Player).setRespawning();
            }
        }

        //Create bubble at the same time
        for(int i = 0; i < BUBBLES_PER_FLOOR; i++) {
           Vector3 posGo = getAvailablePosition(currentFloor+1);
           GameObject projectileGo = getRandomBubble();
           createBubble(posGo, projectileGo);
        }
    }

    /// <summary>
    /// Players are queued like enemies, two floors up, and become active again when their floor's
    /// list is activated.
    /// </summary>
    public void respawn(Player player) {
        int floor = Mathf.Min(currentFloor+2, agentsToSpawn.Length-1);
        agentsToSpawn[floor].Add(player);
        player.gameObject.SetActiveRecursively(false);
        player.transform.position = getAvailablePosition(floor);
    }

    public void createPlayer(int playerId) {

        float xSpan = 5;
        // Players are spaced 5 units apart and centred around x = 0 before scaling by blockSpan.
        // Example: 2 players give x = -5 and 0.
        float x = xSpan * (-StartGame.nPlayers * 0.5f + playerId);
        float y = 5;

        //Create the GUI for this player
        GameObject guiPlayerGo = Instantiate(playerGuiPrefab);
        guiPlayerGo.transform.parent = Globals.mainCameraTr;
        guiPlayerGo.transform.localPosition = new Vector3(-5 + playerId * 3, -3, 10);

        // The GUI prefab must contain children with exactly these names, or Find returns null.
        Scorer scorerPlayer = guiPlayerGo.transform.Find("Scorer").GetComponent<Scorer>();
        PowerBar powerBarPlayer = guiPlayerGo.transform.Find("PowerBar").GetComponent<PowerBar>();
        Extend extendPlayer = guiPlayerGo.transform.Find("Extend").GetComponent<Extend>();
        LifeCounter lifeCounterPlayer = guiPlayerGo.transform.Find("LifeCounter").GetComponent<LifeCounter>();

        GameObject playerGo = Instantiate(playerPrefab);
        
        playerGo.GetComponent<Player>().init(playerId, this, Globals.hsController, scorerPlayer, powerBarPlayer, lifeCounterPlayer, extendPlayer);
        playerGo.transform.position = new Vector3(x * blockSpan, y * blockSpan, 0);
        playerGo.transform.parent = this.transform;
        Globals.followCamera.addPlayer(playerId, playerGo.transform);
    }

    public void createBubble(Vector3 position, GameObject insideProjectilePrefab) {
        GameObject bubbleGo = Instantiate(bubblePrefab);
        bubbleGo.transform.parent = this.transform;
        bubbleGo.transform.position = position;
        Bubble bubbleScript = bubbleGo.GetComponent<Bubble>();
        //Set a projectile inside
        if(insideProjectilePrefab != null) {
            GameObject projectileGo = Instantiate(insideProjectilePrefab);
            bubbleScript.setCaughtProjectile(projectileGo.GetComponent<Projectile>());
        }
        //Start living for 10 seconds or until someone bursts it
        bubbleScript.setAlive();
    }

    /// <summary>
    /// A null entry stands for an empty bubble and weighs 50. Other entries weigh their
    /// projectile's frequency.
    /// </summary>
    public GameObject getRandomBubble() {
        float totalRate = 0.0f;
        float[] probPerProjectile = new float[inBubbleProjectilePrefabs.Length];

        for(int i = 0; i < inBubbleProjectilePrefabs.Length; i++) {
            //Account for the null projectile (means the water)
            float freq;
            if(inBubbleProjectilePrefabs[i] == null) {
                freq = 50.0f;        
            }
            else {
                Projectile projectileScript = inBubbleProjectilePrefabs[i].GetComponent<Projectile>();
                freq = projectileScript.frequency;
            }
            totalRate += freq;
            probPerProjectile[i] = totalRate;
        }

        float random = UnityEngine.Random.Range(0, totalRate);
        for(int i = 0; i < inBubbleProjectilePrefabs.Length; i++) {
           if(random <= probPerProjectile[i]) {
              return inBubbleProjectilePrefabs[i];
           }
        }
        return null;
    }

}
