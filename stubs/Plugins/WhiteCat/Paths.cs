// Stand-in for WhiteCat's path tools (WhiteCat.Paths: Path, MoveAlongPathWithSpeed). A Path is a
// line through its points (local to its transform, scaled by worldScale; closed when circular);
// MoveAlongPathWithSpeed puts its transform at `distance` along the path and, while enabled, moves
// it by speed * deltaTime each frame, wrapping round at the end.
using UnityEngine;

namespace WhiteCat.Paths
{
    public partial class Path : MonoBehaviour
    {
        public Vector3[] points = new Vector3[0];
        public bool circular;
        public float worldScale = 1f;

        Vector3 WorldPoint(int i)
        {
            return transform.TransformPoint(points[i % points.Length] * worldScale);
        }

        int Segments { get { return points == null || points.Length < 2 ? 0 : circular ? points.Length : points.Length - 1; } }

        public float length
        {
            get
            {
                float total = 0f;
                for (int i = 0; i < Segments; i++) total += (WorldPoint(i + 1) - WorldPoint(i)).magnitude;
                return total;
            }
        }

        public Vector3 GetPointByDistance(float distance)
        {
            if (points == null || points.Length == 0) return transform.position;
            for (int i = 0; i < Segments; i++)
            {
                Vector3 a = WorldPoint(i), b = WorldPoint(i + 1);
                float seg = (b - a).magnitude;
                if (distance <= seg && seg > 0f) return Vector3.Lerp(a, b, distance / seg);
                distance -= seg;
            }
            return WorldPoint(circular ? 0 : points.Length - 1);
        }
    }

    public partial class MoveAlongPathWithSpeed : MonoBehaviour
    {
        public Path path;
        public float speed;
        [SerializeField] float _distance;

        public float distance
        {
            get { return _distance; }
            set
            {
                _distance = value;
                if (path == null) return;
                float len = path.length;
                if (len > 0f) _distance = Mathf.Repeat(_distance, len);
                transform.position = path.GetPointByDistance(_distance);
            }
        }

        void Update()
        {
            if (path != null && speed != 0f) distance = _distance + speed * Time.deltaTime;
        }
    }
}
