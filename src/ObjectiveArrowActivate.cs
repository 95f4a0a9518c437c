/*
 * Shows the objective arrow while this object's objective is 3 or more units away. Within 3 units
 * it takes the arrow's current objective as its own next target. With no objective it hides the
 * arrow.
 */
using UnityEngine;

public class ObjectiveArrowActivate : MonoBehaviour
{
    public GameObject objectiveArrow;
    public GameObject currentObjective;

    // Update is called once per frame
    void Update()
    {
        if (currentObjective)
        {
            float dis = Vector3.Distance(currentObjective.transform.position, transform.position);
            if (dis < 3)
            {
                currentObjective = objectiveArrow.GetComponent<ObjectiveArrow>().currentObjective;
            }
            else
            {
                objectiveArrow.SetActive(true);
            }
        }
        else
        {
            objectiveArrow.SetActive(false);
        }
    }
}
