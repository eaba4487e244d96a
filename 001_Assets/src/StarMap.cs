/*
 * Lays out the ten star nodes of one tier from a tactic level and records the tier and a target
 * level for multi-step upgrades. ResetMap splits the level, and RefreshNodes sets each node's
 * state and makes the next node StarManager's CurrentStarNode. With OneKey set, the map triggers a
 * further upgrade while the level has not passed GoalLevel.
 */
using UnityEngine;


public class StarMap:MonoBehaviour {

    public StarNode[] Nodes = new StarNode[10];

    public StarNode GoalNode;
    public int PreLevel;
    public int GoalLevel;

    public bool OneKey = false;

    // Use this for initialization
    void Start ()
    {
	
	}


    public void ResetMap(int level) {

        // Example: level 23 gives tier 2 with 3 opened nodes. Nodes 0 to 2 become opened, node 3
        // becomes next, and nodes 4 to 9 are locked.
        PreLevel = level / 10;
        int openedNodes = level % 10;

        RefreshNodes(openedNodes);

        // Runs after RefreshNodes, so CurrentStarNode already points at the new next node; the
        // flag is cleared before the upgrade starts.
        if (OneKey&&level<=GoalLevel) {
            OneKey = false;
            TacticsView.Instance.StarManager.CurrentStarNode.OpenNode();
        }
    }

    void RefreshNodes(int openedNodes) {
        if (openedNodes == 0) {
            var _node0 = Nodes[0];
            _node0.Reset(2,openedNodes);

            TacticsView.Instance.StarManager.CurrentStarNode = _node0;

            for (int i = 1; i < 10; ++i) {
                var _node = Nodes[i];
                _node.Reset(3, i);
            }
            return;
        }
        for (int i = 0; i < openedNodes; ++i) {
            Nodes[i].Reset(1, i);
        }

        if (openedNodes == 9) {
            Nodes[openedNodes].Reset(2,openedNodes);

            TacticsView.Instance.StarManager.CurrentStarNode = Nodes[openedNodes];

            return;
        }

        if (openedNodes < 9) {
            Nodes[openedNodes].Reset(2,openedNodes);
            TacticsView.Instance.StarManager.CurrentStarNode = Nodes[openedNodes];
        }
        

        for (int i = openedNodes+1; i <= 9; ++i) {
            Nodes[i].Reset(3,i);
        }
    }

    // Update is called once per frame
    void Update ()
    {
	
	}
}
