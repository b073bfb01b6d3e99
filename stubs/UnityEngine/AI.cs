// Stand-in for Unity's navigation obstacle: keeps its settings; there is no navmesh to carve.
namespace UnityEngine.AI
{
    public class NavMeshObstacle : Behaviour
    {
        public bool carving { get; set; }
    }
}
