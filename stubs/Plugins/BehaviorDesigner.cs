// Stands in for the Behavior Designer asset: behaviour trees hold the tasks and variables they are
// given; nothing here runs a tree.
using System.Collections.Generic;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime
{
    public class BehaviorTree : MonoBehaviour
    {
        public List<Task> activeTasks = new List<Task>();

        public List<Task> GetActiveTasks() { return activeTasks; }

        /// <summary>
        /// Only swaps in an empty task list, and no task's OnEnd runs, whereas Behavior Designer's
        /// DisableBehavior stops the running tree.
        /// </summary>
        public void DisableBehavior()
        {
            activeTasks = new List<Task>();
        }
    }

    public class SharedVariable
    {
    }

    public class SharedGameObject : SharedVariable
    {
        public GameObject Value;

        public static implicit operator SharedGameObject(GameObject value) { return new SharedGameObject { Value = value }; }
    }

    public class GlobalVariables
    {
        public static GlobalVariables Instance = new GlobalVariables();
        readonly Dictionary<string, SharedVariable> variables = new Dictionary<string, SharedVariable>();

        public void SetVariable(string name, SharedVariable value) { variables[name] = value; }

        public SharedVariable GetVariable(string name)
        {
            SharedVariable v;
            return variables.TryGetValue(name, out v) ? v : null;
        }
    }
}

namespace BehaviorDesigner.Runtime.Tasks
{
    public class Task
    {
        public virtual void OnEnd()
        {
        }
    }
}

namespace BehaviorDesigner.Runtime.Tactical
{
    public interface IAttackAgent
    {
    }

    public interface IActor
    {
    }
}
