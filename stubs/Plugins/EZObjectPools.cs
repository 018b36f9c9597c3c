// Stand-in for the EZ Object Pools plug-in: a pool of inactive copies of a template object.
using System.Collections.Generic;
using UnityEngine;

namespace EZObjectPools
{
    public class EZObjectPool : MonoBehaviour
    {
        public GameObject Template;
        public int PoolSize;
        public bool AutoResize;
        public List<GameObject> ObjectList;

        private bool filled;

        void Awake()
        {
            Fill();
        }

        private void Fill()
        {
            if (filled)
            {
                return;
            }
            filled = true;
            ObjectList = new List<GameObject>();
            for (int i = 0; i < PoolSize; i++)
            {
                AddCopy();
            }
        }

        // The template is switched off while it is copied, so the copy starts inactive and its
        // Awake waits for its first activation.
        private GameObject AddCopy()
        {
            bool templateActive = Template.activeSelf;
            Template.SetActive(false);
            GameObject copy = (GameObject)Instantiate(Template, transform.position, Quaternion.identity);
            Template.SetActive(templateActive);
            copy.transform.parent = transform;
            foreach (PooledObject pooled in copy.GetComponents<PooledObject>())
            {
                pooled.ParentPool = this;
            }
            ObjectList.Add(copy);
            return copy;
        }

        public bool TryGetNextObject(Vector3 pos, Quaternion rot, out GameObject obj)
        {
            Fill();
            obj = ObjectList.Find(copy => !copy.activeSelf);
            if (obj == null)
            {
                if (!AutoResize)
                {
                    return false;
                }
                obj = AddCopy();
            }
            obj.transform.position = pos;
            obj.transform.rotation = rot;
            obj.SetActive(true);
            return true;
        }

        public void ClearPool()
        {
            foreach (GameObject copy in ObjectList)
            {
                Destroy(copy);
            }
            ObjectList.Clear();
        }
    }

    public class PooledObject : MonoBehaviour
    {
        public EZObjectPool ParentPool;
    }
}
