// Stand-in for Unity's NavMeshAgent (the engine isn't here): no NavMesh; the agent moves straight to its destination.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        bool hasDestination;
        Vector3 target;
        public float speed { get; set; } = 3.5f;
        /// <summary>
        /// This value is never read, so the agent moves at full speed at once; Unity's agent speeds
        /// up at this rate.
        /// </summary>
        public float acceleration { get; set; } = 8f;
        public bool updateRotation { get; set; } = true;
        public int areaMask { get; set; } = -1;
        public Vector3 velocity { get; set; }
        public float remainingDistance => hasDestination ? Vector3.Distance(transform.position, target) : 0f;

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            hasDestination = true;
            return true;
        }

        internal override void EngineTick()
        {
            if (!enabled || !hasDestination) return;
            Vector3 pos = transform.position, to = target - pos;
            if (to.magnitude <= 0f || speed <= 0f) { velocity = Vector3.zero; return; }
            velocity = to.normalized * speed;
            transform.position = Vector3.MoveTowards(pos, target, speed * Time.deltaTime);
            Vector3 flat = new Vector3(to.x, 0f, to.z);
            if (updateRotation && flat.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }
}
