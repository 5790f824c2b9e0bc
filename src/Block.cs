/*
 * Records a block's grid slot and answers whether the slot above, left or right is filled in
 * LevelCreator's grid, counting the grid edges as filled; Agent uses these answers to skip inner
 * faces.
 */
using UnityEngine;

public class Block : MonoBehaviour {
	public GameObject model;
	private int slotI;
	private int slotJ;
	
	void Start () {
		
	}
	
	public void setSlot(int i, int j) {
		slotI = i;
		slotJ = j;
	}
	
	new public string ToString() {
		return slotI + " " + slotJ;
	}
	
	public bool hasTopBlock() {
		return slotJ == LevelCreator.LEVEL_HEIGHT || LevelCreator.getSlotValue(slotI, slotJ+1) != 0;
	}
	public bool hasLeftBlock() {
		return slotI == 0 || LevelCreator.getSlotValue(slotI-1, slotJ) != 0;
	}
	public bool hasRightBlock() {
		return slotI == LevelCreator.LEVEL_WIDTH || LevelCreator.getSlotValue(slotI+1, slotJ) != 0;
	}
}
