/*
 * A cell that stores one data item, its index and its ScrollLoopController. Setting DataObject
 * calls the overridable configureCellData.
 */
using UnityEngine;

public class ScrollCell : MonoBehaviour 
{
    ScrollLoopController controller;
    object dataObject;
    int dataIndex;

    public object DataObject
    {
        set
        {
            dataObject = value;
            configureCellData();
        }
        get
        {
            return dataObject;
        }
    }

    public int DataIndex
    {
        get
        {
            return dataIndex;
        }
    }

    public ScrollLoopController Controller
    {
        get
        {
            return controller;
        }
    }

	public void init(ScrollLoopController controller, object data, int index)
    {
        this.controller = controller;
        // init stores data without calling configureCellData.
        this.dataObject = data;
        this.dataIndex = index;
	}

    public virtual void configureCellData()
    {

    }
}
