/*
 * Core bubble projectile. While spawning it catches an enemy, or is pushed off a block or side
 * wall and turned alive. Once alive it is nudged by bubbles, players, enemies and walls, and it
 * pops when a player gets close. Overlapping bubbles are tracked so that one pop chains through
 * its neighbours, and PopStatistics are summed back to the player who popped it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Combo counts for one pop chain; the constructor's argument is ignored and both counts start at
/// zero.
/// </summary>
public struct PopStatistics
{

	public int enemiesKilledInCombo;
	public int bubblesPoppedInCombo;


	public PopStatistics(int dummy)
	{
		this.enemiesKilledInCombo = 0;
		this.bubblesPoppedInCombo = 0;
	}
}


public class Bubble : Projectile {

	private const float BUBBLE_RADIUS = 0.5f; // bubble sprite radius

	private const float DYING_TOLERANCE_AGENTS= 3.8f; 
	private const float DYING_TOLERANCE_BLOCKS= 0.7f; 
	private const float DYING_TOLERANCE_WALLS= 0.2f; 

	private const float BUMP_SPEED_BUBBLES = 0.5f;
	private const float BUMP_SPEED = 1;

	private const float BUMP_SPEED_WALLS = 2;

	protected const float STRUGGLING_DELAY = 5f;

	/// <summary>
	/// Objects tagged bubble that currently overlap this one, added on trigger enter and removed on
	/// exit.
	/// </summary>
	private List<GameObject> neighBubbles;
	public Agent caughtAgent;

	public Projectile caughtProjectile;

	private PopStatistics statistics;

	protected float strugglingTime;

	public GameObject popParticles;

	private float distance;
	
	
	protected override float START_SIZE { get { return 0.4f; }}


	public override bool Update ()
	{
		if (!base.Update ())
			return false;
		
		
		// At zero the agent is released angrier and alive, then the bubble pops; caughtAgent is
		// cleared before setDying so the pop does not kill it.
		if(caughtAgent != null){
			strugglingTime -= Time.deltaTime;
			if(strugglingTime <= 0){
				
				caughtAgent.increaseAnger();
				caughtAgent.setAlive();
				caughtAgent = null;
				setDying();
			}
		}
		
		return true;
	}


	public override void Awake(){
	
		base.Awake ();


		popParticles.active = false;


		SPAWN_DURATION = 0.25f;
		DYING_DURATION = 0.1f;


		neighBubbles = new List<GameObject>();

	}

	public override void Start(){

		base.Start ();

	}


	public override void doAliveLogic (){


		// Once alive, the bubble floats up at 1 unit per second, then drifts with the level's wind.
		velocity = Vector3.up;
		canFloat = true;

	
	}



	public override void doDeadLogic (){

		Destroy (gameObject);

	}

	public override void doDyingLogic ()
	{
        statistics = new PopStatistics(0);

		statistics.bubblesPoppedInCombo++;
		foreach (GameObject neigh in neighBubbles) {

			if(neigh){
				Bubble neighBubble = neigh.GetComponent<Bubble>();

                // Each neighbour takes this bubble's owner before popping, so the whole chain
                // shares one owner.
                neighBubble.owner = this.owner;

                // A neighbour counts only if setDying returns true; its bubble and enemy counts,
                // which include those of its own neighbours, are then added here.
                if (neighBubble.setDying())
				{
					PopStatistics neighStatistics = neighBubble.getPopStatistics();

					statistics.bubblesPoppedInCombo += neighStatistics.bubblesPoppedInCombo;
					statistics.enemiesKilledInCombo += neighStatistics.enemiesKilledInCombo;
				}
			}
		}

		// Neighbours are summed first, so kill gets the chain's enemy total including this one:
		// with one enemy among the neighbours, kill receives 2.
		if (caughtAgent)
		{
			statistics.enemiesKilledInCombo++;
			caughtAgent.kill(statistics.enemiesKilledInCombo);
		}


		if (caughtProjectile)
		{
			// A caught projectile is freed and relaunched at speed 10, left or right with equal
			// chance.
			caughtProjectile.setAlive();
			caughtProjectile.transform.parent = null;
			caughtProjectile.shootFromAgent(owner, UnityEngine.Random.value > 0.5f? Vector3.right*1 : Vector3.right*-1, 10, Color.white);
		
		}

		popParticles.active = true;
		popParticles.transform.parent = null;
		popParticles.transform.position = trans.position;
	}

	
	public PopStatistics getPopStatistics()
	{
		return statistics;
	}
	



	public override void doShootLogic (Vector3 ownerDirection, float ownerShootSpeed){
		
		setVelocity(ownerDirection * ownerShootSpeed * SHOOT_SPEED);

	}



	public override void OnTriggerEnter (Collider other){
		
		base.OnTriggerEnter (other);
		
		switch (other.gameObject.tag) {
		// Neighbours are found by tag, so every object tagged bubble needs a Bubble component for
		// doDyingLogic.
		case "bubble":
			
			
			neighBubbles.Add(other.gameObject);
			break;
		
		}
		
	}
	
	public override void OnTriggerExit (Collider other){
		
		base.OnTriggerExit (other);
		
		switch (other.gameObject.tag) {
		case "bubble":
			
			neighBubbles.Remove(other.gameObject);

			break;
			
		}
		
	}
	


	public override void OnTriggerStay (Collider other){
		
		base.OnTriggerStay (other);
		
		switch (state) {
		case State.Spawning:
			
			// block falls through to side_wall: either one pushes a spawning bubble away at 20
			// times BUMP_SPEED and makes it alive at once.
			switch (other.gameObject.tag) {
				
			case "block":
				
				
				
			case "side_wall":
				
				// Subtracting the normalized direction to the other object moves the bubble
				// straight away from it; every push below uses the same pattern.
				trans.position-= (other.transform.position - trans.position).normalized * Time.deltaTime * BUMP_SPEED * 20;
				
				setAlive();
				break;
			}
			
			
			break;
			
			
		case State.Alive:
			
			switch (other.gameObject.tag) {
				
			case "bubble":
				
				trans.position-= (other.transform.position - trans.position).normalized * Time.deltaTime * BUMP_SPEED_BUBBLES;
				
				break;
				
				
			case "player":
                Player player = other.gameObject.GetComponent<Player>();

                // A caught player neither pushes nor pops the bubble.
                if (player.isCaught())
                {

                 return;
                }

				// distance is squared. When checkBelow (SIMPLE) holds, the limit halves from 0.95
				// to 0.475, so popping needs about 0.69 units of centre distance instead of 0.97.
				float lowerTolerance = checkBelow(other,CollisionCheckMethod.SIMPLE)? 0.5f:1;

				trans.position-= (other.transform.position - trans.position).normalized * Time.deltaTime * BUMP_SPEED;
				
				distance = (other.transform.position- trans.position).sqrMagnitude;

				float committeDeath = 0.95f*lowerTolerance;
				
				if (distance < (committeDeath)){
					// Owner is set before setDying so the chain inherits the popping player, and
					// the statistics read right after are sent to that player as the combo.
					owner = player;

					setDying();

					PopStatistics statistics = this.getPopStatistics();

					other.gameObject.GetComponent<Player>().notifyCombo(statistics.enemiesKilledInCombo,statistics.bubblesPoppedInCombo);


				}
				
				break;

			case "enemy":


				if (other.gameObject.GetComponent<Agent>().isCaught()) return;


				trans.position-= (other.transform.position - trans.position).normalized * Time.deltaTime * BUMP_SPEED;

				
				break;
			
				
			case "side_wall":
				
				trans.position-= (other.transform.position - trans.position).normalized * Time.deltaTime * BUMP_SPEED_WALLS;

				break;
				
				
			case "block":
				
				trans.position-= (other.transform.position - trans.position).normalized * Time.deltaTime * BUMP_SPEED;
				
				break;
				
			}
			
			
			
			break;
			
		}
		
		
		
	}
	
	
	public override void hitEnemy(Collider other){
		
		Agent caughtAgent;
		
		switch (state) {
		case State.Spawning:

            Agent agent= other.gameObject.GetComponent<Agent>();

			// setCaught runs before the catcheable check; an uncatchable agent pops the bubble
			// instead of being held.
			caughtAgent = agent.setCaught (trans);
		
            if (!agent.catcheable)
            {
                setDying();
            }
            else if (caughtAgent) {
				catchInside(caughtAgent.transform);
				setAlive();
				this.caughtAgent = caughtAgent;
				this.strugglingTime = STRUGGLING_DELAY;
			}
			
			break;
			
		}
		
		
		
		
		
		
	}
	
	
	public void catchInside( Transform caughtTrans){
		
		
		caughtTrans.localScale = Vector3.one *0.5f;
		
		
		
	}

	public void setCaughtProjectile(Projectile projectile){
		
		if (projectile == null)
			return;
		
		caughtProjectile = projectile;
		
		caughtProjectile.setCaught(trans);
		
		catchInside(caughtProjectile.transform);
		
		
		setAlive();
	}

	
}
