/*
 * Task asset that marks itself complete; calling again only logs again.
 */
using UnityEngine;

namespace ELLEDEX.TaskSystem
{
    public class TaskBase_SO : ScriptableObject
    {
        public bool bCompleted { get; private set; }

        public void CompleteTask()
        {
            bCompleted = true;
            Debug.Log($"Task {name} completed.");
        }
    }
}
