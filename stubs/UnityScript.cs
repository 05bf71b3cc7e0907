// Stand-in for UnityScript's dynamic array (UnityScript.Lang.Array) used by converted scripts.
using System.Collections;

namespace UnityScript.Lang
{
    public class Array : IEnumerable
    {
        readonly ArrayList items = new ArrayList();
        public int length { get { return items.Count; } }
        public object this[int index] { get { return items[index]; } set { items[index] = value; } }
        public void Push(object value) { items.Add(value); }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }
}
