/*
 * Draws a row of page-indicator markers that follow whichever grid child UICenterOnChild has
 * centered. Each frame, Update finds the index of the centered child and passes the child count
 * and that index to updateObjs. updateObjs rebuilds the markers from the hidden _temp template
 * when the count changes, and otherwise only moves the enlarged marker.
 */
using UnityEngine;
using System.Collections.Generic;

public class csGridPageController : MonoBehaviour
{
    [SerializeField] private GameObject _root;
    [SerializeField] private GameObject _temp;
    [SerializeField] private UICenterOnChild _center;
    [SerializeField] private UIGrid _grid;

    private int _currentSize = 0;
    private int _currentIndex = 0;

    private List<GameObject> listObj = new List<GameObject>();
    void Start()
    {
        // The template stays inactive; each clone is activated on its own.
        _temp.SetActive(false);
    }

    void Update()
    {
        Transform[] childlen = _grid.GetChildList().ToArray();
        if(childlen != null)
        {
            int size = childlen.Length;
            GameObject center = _center.centeredObject;

            if( center != null)
            {
                // Stays 0 when the centered object is not among the grid's children.
                int index =0;
                for(int i = 0 ; i < size ; i++)
                {
                    if(childlen[i].Equals(center.transform))
                    {
                        index = i;
                        break;
                    }
                }

                updateObjs(size, index);
            }
        }
    }

    /// <summary>
    /// _currentSize and _currentIndex hold the last state, so nothing is rebuilt or rescaled on
    /// frames where neither has changed.
    /// </summary>
    void updateObjs(int size, int centerIndex)
    {
        if( (_currentSize != size) ||
            (_currentIndex != centerIndex))
        {
            if( _currentSize != size)
            {
                _currentSize = size;
                _currentIndex = centerIndex;
                // Every previous marker is destroyed before one new marker is cloned per grid
                // child.
                while( listObj.Count > 0)
                {
                    GameObject obj = listObj[0];
                    listObj.RemoveAt(0);
                    Destroy(obj);
                }
                for(int i = 0 ; i < _currentSize ; i++)
                {
                    GameObject obj = Instantiate(_temp) as GameObject;
                    obj.SetActive(true);
                    obj.transform.parent = _root.transform;
                    obj.transform.localScale = Vector3.one;
                    listObj.Add(obj);
                }
                // Markers are spaced 50 units apart and centered on the root: with three markers
                // shiftX is 100, so they sit at -50, 0 and 50.
                float space = 50;
                float shiftX = space * (listObj.Count-1);
                float halfShiftX = shiftX / 2;
                float posX = -halfShiftX;

                foreach (var item in listObj) 
                {
                    csAssistFunc.LocalTransformSetXAndY(item.transform, posX, 0);
                    posX += space;
                    item.transform.localScale = Vector3.one;
                }

                // After a rebuild the centered marker is scaled to 1.5; a later change of only the
                // index scales it to 1.2.
                listObj[_currentIndex].transform.localScale = new Vector3(1.5f,1.5f,1f);
            }
            else if( _currentIndex != centerIndex)
            {
                _currentIndex = centerIndex;
                foreach (var item in listObj) 
                {
                    item.transform.localScale = Vector3.one;
                }
                listObj[_currentIndex].transform.localScale = new Vector3(1.2f,1.2f,1f);
            }
            
        }else{

        }
    }
}
