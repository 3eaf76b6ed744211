/*
 * Runs a behavior tree for one owner, whose root is set through Root after construction.
 */
namespace CBehaviorTree
{
    public class BevTree<T> {
        T owner;
        BevNode<T> root;

        public BevTree(T owner) {
            this.owner = owner;
        }

        public BevNode<T> Root
        {
            get { return root; }
            set { root = value; }
        }

        public void Update() {
            // The root ticks only when it evaluates true for the owner, and a null root skips the
            // tick; the owner is passed as both tick arguments.
            if (root != null && root.Evaluate(owner)) {
                root.Tick(owner, owner);
            }
        }
    }
}
