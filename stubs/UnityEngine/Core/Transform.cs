// Stand-in for the Unity engine: Transform (hierarchy, local and world placement) and RectTransform (no layout).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;
        internal Transform p;
        internal List<Transform> kids = new List<Transform>();

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
        public Vector3 position { get => p is null ? lp : p.TransformPoint(lp); set => lp = p is null ? value : p.InverseTransformPoint(value); }
        public Quaternion rotation { get => p is null ? lr : p.rotation * lr; set => lr = p is null ? value : Quaternion.Inverse(p.rotation) * value; }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => p is null ? ls : Vector3.Scale(p.lossyScale, ls);

        public Transform parent => p;
        public int childCount => kids.Count;
        public Transform GetChild(int index) => kids[index];
        public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            Detach();
            if (parent is not null) { p = parent; parent.kids.Add(this); }
            if (worldPositionStays) { position = wp; rotation = wr; ls = p is null ? ws : Div(ws, p.lossyScale); }
            if (p is not null && p.go.isPrefab && !go.isPrefab) go.ToPrefab();
            go.Sync();
        }

        internal void Detach()
        {
            p?.kids.Remove(this);
            p = null;
        }

        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        public Vector3 TransformPoint(Vector3 point)
        {
            var q = lp + lr * Vector3.Scale(ls, point);
            return p is null ? q : p.TransformPoint(q);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            if (p is not null) point = p.InverseTransformPoint(point);
            return Div(Quaternion.Inverse(lr) * (point - lp), ls);
        }

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var d = worldPosition - position;
            if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, worldUp);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self) => Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) lr = lr * q; else rotation = q * rotation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) => position += relativeTo == Space.World ? translation : TransformDirection(translation);
    }

    /// <summary>Anchors sit at the parent's pivot, so anchoredPosition is the local x and y.</summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        /// <summary>
        /// The pivot is fixed at the centre and cannot be set, unlike Unity's settable pivot, so
        /// rect always spans half the size on each side of the origin.
        /// </summary>
        public Vector2 pivot { get; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition { get => new Vector2(lp.x, lp.y); set => lp = new Vector3(value.x, value.y, lp.z); }
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }
}
