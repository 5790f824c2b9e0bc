/*
 * Shows up to five life icons in a row: addLife instantiates one at index currentLives and
 * loseLife destroys the last, so the array and count stay in step.
 */
using UnityEngine;

public class LifeCounter : MonoBehaviour {

    private int MAX_LIVES = 5;
    private int currentLives;

    public GameObject counterPrefab;
    private GameObject[] counterInstances;
    public void addLife() {
        if(currentLives == MAX_LIVES) {
            return;
        }
        GameObject counter = Instantiate(counterPrefab);
        counter.transform.parent = this.transform;
        // Icon n sits at -0.5 + 0.2n, so the fifth (n = 4) lands at 0.3.
        counter.transform.localPosition = (Vector3.right * (counterStart + counterSpan * currentLives));
        counterInstances[currentLives] = counter; 
        currentLives++;
    }

    void Awake() {
        counterInstances = new GameObject[MAX_LIVES];
    }

    public void loseLife() {
        if(currentLives == 0) {
            return;
        }
        currentLives--;
        Destroy(counterInstances[currentLives]); 
    }

    float counterSpan = 0.2f;
    float counterStart = -0.5f;

}
