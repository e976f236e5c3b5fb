// Stand-in for Unity's Transform and RectTransform: a hierarchy with local position, z turn and
// scale; world = parent's world x (translate, rotate, scale), in the x/y plane.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lpos;
        Vector3 leuler;
        Vector3 lscale = Vector3.one;

        internal void CopyLocal(Transform from) { lpos = from.lpos; leuler = from.leuler; lscale = from.lscale; }

        // 2D affine world matrix: [m00 m01; m10 m11] and translation (tx, ty); z is added up apart.
        void World(out double m00, out double m01, out double m10, out double m11, out double tx, out double ty, out double tz)
        {
            double r = leuler.z * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
            double a = c * lscale.x, b = -s * lscale.y, d = s * lscale.x, e = c * lscale.y;
            if (parentTransform == null)
            {
                m00 = a; m01 = b; m10 = d; m11 = e; tx = lpos.x; ty = lpos.y; tz = lpos.z;
                return;
            }
            parentTransform.World(out var p00, out var p01, out var p10, out var p11, out var ptx, out var pty, out var ptz);
            m00 = p00 * a + p01 * d; m01 = p00 * b + p01 * e;
            m10 = p10 * a + p11 * d; m11 = p10 * b + p11 * e;
            tx = p00 * lpos.x + p01 * lpos.y + ptx;
            ty = p10 * lpos.x + p11 * lpos.y + pty;
            tz = ptz + lpos.z;
        }

        public Vector3 position
        {
            get { World(out _, out _, out _, out _, out var x, out var y, out var z); return new Vector3((float)x, (float)y, (float)z); }
            set
            {
                if (parentTransform == null) { lpos = value; return; }
                parentTransform.World(out var a, out var b, out var c, out var d, out var tx, out var ty, out var tz);
                double det = a * d - b * c, px = value.x - tx, py = value.y - ty;
                if (Math.Abs(det) < 1e-12) { lpos = new Vector3(0, 0, (float)(value.z - tz)); return; }
                lpos = new Vector3((float)((d * px - b * py) / det), (float)((-c * px + a * py) / det), (float)(value.z - tz));
            }
        }
        public Vector3 localPosition { get { return lpos; } set { lpos = value; } }
        public Vector3 localScale { get { return lscale; } set { lscale = value; } }
        public Vector3 lossyScale
        {
            get
            {
                var s = lscale;
                for (var p = parentTransform; p != null; p = p.parentTransform)
                    s = new Vector3(s.x * p.lscale.x, s.y * p.lscale.y, s.z * p.lscale.z);
                return s;
            }
        }
        float WorldZ => leuler.z + (parentTransform == null ? 0 : parentTransform.WorldZ);
        static float Norm(float a) { a %= 360; return a < 0 ? a + 360 : a; }
        public Vector3 eulerAngles
        {
            get { return new Vector3(Norm(leuler.x), Norm(leuler.y), Norm(WorldZ)); }
            set { leuler = new Vector3(value.x, value.y, value.z - (parentTransform == null ? 0 : parentTransform.WorldZ)); }
        }
        public Quaternion rotation { get { return Quaternion.Euler(eulerAngles); } set { eulerAngles = value.eulerAngles; } }
        /// <summary>
        /// Adds axis times angle to the local Euler angles. Unity turns by a quaternion, and the
        /// two agree for turns about z alone.
        /// </summary>
        public void Rotate(Vector3 axis, float angle) { leuler = leuler + axis * angle; }

        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentTransform) return;
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            float z = WorldZ;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                leuler.z = z - (p == null ? 0 : p.WorldZ);
                var ps = p == null ? Vector3.one : p.lossyScale;
                lscale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (wasActive != gameObject.activeInHierarchy) Engine.Propagate(gameObject, !wasActive);
        }
        static float Div(float a, float b) => Math.Abs(b) < 1e-9 ? a : a / b;

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Looks only at direct children for an exact name. Unity's Find also takes a
        /// slash-separated path to deeper children.
        /// </summary>
        public Transform Find(string name) => children.Find(c => c.name == name);
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }
        public Vector2 sizeDelta = new Vector2(100, 100);
        /// <summary>
        /// Always sizeDelta centred on the local origin, as for a centre pivot with anchors
        /// together. Unity also takes the anchors and pivot into account.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Horizontal) sizeDelta.x = size; else sizeDelta.y = size;
        }
    }
}
