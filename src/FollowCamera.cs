using UnityEngine;

public class FollowCamera : MonoBehaviour {

	public enum CameraLogic { HIGHEST, LOWEST, AVERAGE };
	private CameraLogic cameraLogic = CameraLogic.AVERAGE;
	
	private Vector3 targetPosition;
	private Transform[] playersTr;
	
	public float moveSpeed = 10f;
	public float moveTolerance = 5f;
	public float smoothness = 1;
	public Transform smoothTarget;
	public Material bgMaterial;
	static int FLOORS_COLOR_LOOP = 9; // numero floor per cambiare colore paese
	/// <summary>
	/// The array is sized on the first call from StartGame.nPlayers. playerId must be below that
	/// count.
	/// </summary>
	public void addPlayer(int playerId, Transform playerTr) {
		if(playersTr==null) {
			playersTr=new Transform[StartGame.nPlayers];
		}
		playersTr[playerId]=playerTr;
	}
	
	void Update () {
		// Also guards the division by the alive count in AVERAGE.
		if(Player.currentlyAlivePlayers==0) return;
		
		// CALCOLO MATEMATICO DELLA POSIZIONE FINALE TARGET
		switch(cameraLogic) {
		case CameraLogic.HIGHEST:
			//siccome non riesco a recuperare il TopPLinit prima che sia stato instanziato uso un valore non condizionante
			targetPosition=Vector3.zero;
			foreach (Transform tr in playersTr) {
				if(tr) {
					if(tr.position.y>targetPosition.y) {
						targetPosition=tr.position;
					}
				}
			}
			break;
		case CameraLogic.LOWEST:
			//siccome non riesco a recuperare il TopPLinit prima che sia stato instanziato uso un valore non condizionante
			targetPosition=Vector3.up*1000;
			foreach (Transform tr in playersTr) {
				if(tr) {
					if(tr.position.y<targetPosition.y) {
						targetPosition=tr.position;
					}
				}
			}
			break;
		case CameraLogic.AVERAGE:
			targetPosition=Vector3.zero;
			foreach (Transform tr in playersTr) {
				// Only y is averaged and x and z stay zero. The sum covers live players but is
				// divided by Player.currentlyAlivePlayers, so the two must agree. For example, 4
				// and 10 with 2 alive gives 7.
				if(tr && !tr.GetComponent<Player>().isDead()) {
					targetPosition.y+=tr.position.y;
				}
			}
			targetPosition.y=targetPosition.y/Player.currentlyAlivePlayers;
			break;
		}
		
		// CALCOLO PER INTERPOLARE CON DISTANZA
		Vector3 pos=transform.position;
		// With smoothness 1 the smoothed target jumps straight to the target.
		smoothTarget.position=Vector3.Lerp(smoothTarget.position, targetPosition, smoothness);
		
		// MOVIMENTO IN BASE ALLA POSIZIONE MATEMATICA
		if(smoothTarget.position.y-transform.position.y>moveTolerance) {
			pos.y+=Time.deltaTime*moveSpeed;
		} else if (smoothTarget.position.y-transform.position.y<-moveTolerance) {
			pos.y-=Time.deltaTime*moveSpeed;
		}
		
		transform.position=pos;
		
		// CAMBIO UNA VOLTA OGNI TOT PIANI (floor), livelli fissi siccome incrementanti
		float level = transform.position.y/(LevelCreator.FLOOR_HEIGHT*0.5f);//ITERO A DIRITTO perchè due piani stanno nello spazio che prima avevo 1' piano contando da 0, il primo floor è il bottom
		int floor = Mathf.FloorToInt(level);
		
		float fraction=0.4f; // regolo l'intensità
		// FLOORS_COLOR_LOOP/3 is integer 3. Each channel ranges 0..0.4, with the three channels
		// offset by a third of a cycle, and the cycle repeats every 9 levels. For example, level
		// 4.5 gives r=0.4, g=0, b=0.
		float r= Mathf.Max (0f, Mathf.PingPong(level/(FLOORS_COLOR_LOOP/3), 1.5f)-0.5f)*fraction;
		float g= Mathf.Max (0f, Mathf.PingPong(level/(FLOORS_COLOR_LOOP/3)+1, 1.5f)-0.5f)*fraction;
		float b= Mathf.Max (0f, Mathf.PingPong(level/(FLOORS_COLOR_LOOP/3)+2, 1.5f)-0.5f)*fraction;
		bgMaterial.color=new Color(r,g,b,1);
	}
}
