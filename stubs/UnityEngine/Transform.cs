// Stands in for Unity's Transform and RectTransform (hierarchy, local and world placement; no layout).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal List<Transform> _children = new List<Transform>();
        [SerializeField] internal Vector3 _pos;
        [SerializeField] internal Quaternion _rot = Quaternion.identity;
        [SerializeField] internal Vector3 _scale = Vector3.one;

        internal Transform() { }

        public Vector3 localPosition { get => _pos; set => _pos = value; }
        /// <summary>
        /// Local rotation can only be set here: Unity's localRotation can also be read. Read
        /// rotation for the world value instead.
        /// </summary>
        public Quaternion localRotation { set => _rot = value; }
        public Vector3 localScale { get => _scale; set => _scale = value; }

        public Vector3 position
        {
            get => _parent == null ? _pos : _parent.TransformPoint(_pos);
            set => _pos = _parent == null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _parent == null ? _rot : _parent.rotation * _rot;
            set => _rot = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 lossyScale => _parent == null ? _scale : Vector3.Scale(_parent.lossyScale, _scale);

        public Vector3 TransformPoint(Vector3 p)
        {
            p = _rot * Vector3.Scale(_scale, p) + _pos;
            return _parent == null ? p : _parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (_parent != null) p = _parent.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(_rot) * (p - _pos), _scale);
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;
        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z));

        public Transform parent => _parent;
        /// <summary>
        /// Enumerates a copy of the child list, so children reparented during the loop do not
        /// disturb it.
        /// </summary>
        public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();

        public Transform Find(string path)
        {
            var t = this;
            foreach (var n in path.Split('/'))
            {
                t = t._children.Find(c => c.name == n);
                if (t == null) return null;
            }
            return t;
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            bool before = _go.activeInHierarchy;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            _parent?._children.Remove(this);
            _parent = p;
            p?._children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                _scale = p == null ? ws : Div(ws, p.lossyScale);
            }
            if (before != _go.activeInHierarchy) Player.ActiveChanged(_go, !before);
        }
    }

    public sealed class RectTransform : Transform
    {
        [SerializeField] Vector2 _size;

        // Anchors and pivot are taken as centred, so anchoredPosition is the local x and y.
        public Vector2 anchoredPosition
        {
            get => _pos;
            set => _pos = new Vector3(value.x, value.y, _pos.z);
        }

        public Vector2 sizeDelta { get => _size; set => _size = value; }
    }
}
