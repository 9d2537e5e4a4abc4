using Lanvania.Activities;
using Lanvania.Interface.Framework;
using System.Collections.Generic;

namespace Lanvania.Mercury.AI.BehaviorTree
{
    /// <summary>
    /// The base of behaviors in the behavior tree node system.
    /// </summary>
    public abstract class Behavior : IBehavior
    {
        /// <summary>
        /// Keeps track of whether the behavior has been initialized this running cycle (between running and
        /// not ticking states), or Success or Failure Ticks).
        /// </summary>
        protected bool _initialized;

        private IBehaviorParent _parent;
        protected ILogger _logger;
        private bool _tickedFromParent;
        private static List<Behavior> _nullParentList;
        private bool _debugging;
        private bool _runningStatusLogged;

        protected Behavior(ILogger logger, string behaviorName)
        {
            _logger = logger;

            if (_nullParentList == null)
            {
                _nullParentList = new List<Behavior>();
            }
            // Only an exactly empty name falls back to the class name; a null name is kept as
            // null.
            if (behaviorName == string.Empty)
            {
                BehaviorName = GetType().Name;
            }
            else
            {
                BehaviorName = behaviorName;
            }
        }

        /// <summary>
        /// The actual tree that holds the top-level IBehavior (see <see cref="IBehaviorTree.Root"/>).
        /// </summary>
        public IBehaviorTree Tree { get; set; }

        /// <summary>
        /// A common dictionary that can be used within the BehaviorTree framework for passing around contextual
        /// information to IBehaviors. This is a generic dictionary so anything can be passed in.
        /// </summary>
        protected Dictionary<string, object> Context
        {
            get
            {
                return Tree.Context;
            }
        }

        /// <summary>
        /// The name given to this BehaviorNode instance. To debug or show specific behavior status's, you can
        /// set this via the constructor.
        /// </summary>
        public string BehaviorName { get; protected set; }

        /// <summary>
        /// Implementation of the IBehaviorNode's Tick method -- This is where children behaviors are
        /// traversed and resets are called, etc.
        /// </summary>
        /// <param name="tree"> The tree's reference, mostly for setting the <see cref="IBehaviorTree.CurrentNode"/>. </param>
        /// <returns> The tick status of the behavior. </returns>
        public Status Tick(IBehaviorTree tree)
        {
            Tree = tree;
            Tree.CurrentNode = this;

            // Every Behavior ticked without a parent lands in one static list shared by all trees,
            // so a second parentless node anywhere triggers the error below. Only Dispose empties
            // it.
            if (_parent == null)
            {
                if (_nullParentList == null)
                {
                    _nullParentList = new List<Behavior>();
                }
                if (!_nullParentList.Contains(this))
                {
                    _nullParentList.Add(this);
                }
                if (_nullParentList.Count > 1)
                {
                    string message = "The following behaviors have null parents. Only the top level behavior should have a null parent: \n";

                    foreach (IBehavior behavior in _nullParentList)
                    {
                        message += behavior.BehaviorName + ", ";
                    }
                    _logger.Error(message);
                }
                else if (_debugging)
                {
                    _logger.Debug("##### Sending a tick from the top level #####################################################################################");
                }
            }

            // OnInitialize runs once per cycle; the flag is cleared again by Reset after a Success
            // or Failure result.
            if (!_initialized)
            {
                OnInitialize();
                _initialized = true;
                _runningStatusLogged = false;
            }

            Status returnVal = Update();

            // A finished node resets itself here, so the next tick starts a fresh cycle with
            // OnInitialize.
            if (returnVal != Status.Running)
            {
                if (_debugging)
                {
                    _logger.Debug(BehaviorName + " ticked and resulted in " + returnVal.ToString());
                }

                Reset();

                // If the behavior is not parented, _parent is considered the top-level IBehaviorParent, with no parent.
                if (!_tickedFromParent && _parent != null)
                {
                    if (_debugging)
                    {
                        _logger.Debug(BehaviorName + " is asking parent, " + _parent.BehaviorName + " what return status should be");
                    }
                    // From here on up, the return status is determined by the parent's (if there is any).
                    returnVal = _parent.TickFromChild(returnVal);

                    if (_debugging)
                    {
                        _logger.Debug(BehaviorName + " was told by parent, " + _parent.BehaviorName + " that return status should be " + returnVal.ToString());
                    }
                }
            }
            else
            {
                if (_debugging &&
                    !_runningStatusLogged &&
                    !(this is BehaviorParent))
                {
                    _logger.Debug(BehaviorName + " ticked and resulted in " + returnVal.ToString());
                    _runningStatusLogged = true;
                }
            }

            // Cleared every tick so that only a tick coming through Tick(IBehaviorParent) counts
            // as from the parent on the next call.
            _tickedFromParent = false;

            return returnVal;
        }

        /// <summary>
        /// Called by a <see cref="BehaviorParent"/> when evaluating a children-node. The <paramref name="parent"/>
        /// has its Tree set as the behaviors Tree attribute. It is up to each behavior class, however, to use
        /// that Tree accordingly when ticking others or itself.
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        public Status Tick(IBehaviorParent parent)
        {
            // The parent is remembered so that later direct ticks from the tree can still report
            // upward through TickFromChild.
            _tickedFromParent = true;
            _parent = parent;

            return Tick(_parent.Tree);
        }

        /// <summary>
        /// Resets the behavior's state to initialized -- meaning that <see cref="OnInitialize"/> will be called
        /// next time. This is usually done after a Success or Failure return status.
        /// </summary>
        public virtual void Reset()
        {
            // OnTerminate runs before the flag clears, so subclasses still see their cycle state
            // while cleaning up.
            OnTerminate();
            _initialized = false;
        }

        /// <summary>
        /// See <see cref="BehaviorTree"/>'s implementation for more details.
        /// </summary>
        public void Dispose()
        {
            // This clears the static list for every Behavior instance, not just this one.
            if (_nullParentList != null)
            {
                _nullParentList.Clear();
                _nullParentList = null;
            }
        }

        /// <summary>
        /// Used when a behavior ticks successfully, is reset, or needs to be set back to the state it had
        /// when it was initialized.
        /// </summary>
        protected abstract void OnInitialize();

        /// <summary>
        /// Where all the logic is executed for the behavior.
        /// </summary>
        protected abstract Status Update();

        /// <summary>
        /// Used when a behavior ticks successfully, is reset, or needs to be set back to the state it had
        /// when it was initialized.
        /// </summary>
        protected abstract void OnTerminate();
    }
}
