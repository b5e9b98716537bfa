/*
 * Holds one level entry's settings and shows its stage progress. Awake fills the stages array from
 * children named "stage/1", "stage/2" and so on, up to the array's length. UpdateStageIcon hides
 * them all, then shows the first curStage of them.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelState : MonoBehaviour
{
    public bool isLock;
    public string StorySceneName;
    public string SceneName;
    public int APCost;
    public int curStage;
    public GameObject[] stages;

    private void Awake()
    {
        // The inspector-set array length decides how many children are looked up, and each child
        // must exist.
        for (int a = 0; a < stages.Length; a++)
        {
            string childName = "stage/" + (a + 1).ToString();
            stages[a] = transform.Find(childName).gameObject;
        }
    }

    void LateUpdate()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void UpdateStageIcon()
    {
        if (stages.Length != 0)
        {
            foreach (GameObject stage in stages)
            {
                stage.SetActive(false);
            }
            // With 3 stages and curStage 2, stages 1 and 2 show. curStage 0 hides all.
            for (int i = 0; i < curStage; i++)
            {
                stages[i].SetActive(true);
            }
        }
    }
}
