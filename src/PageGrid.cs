/*
 * Holds two Inspector-set values, a page size defaulting to (1, 1) and a cell gap defaulting to
 * zero, and exposes both read-only.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageGrid : MonoBehaviour
{
    public Vector2 CellGap
    {
        get
        {
            return this.cellGap;
        }
    }

    public Vector2 Page
    {
        get
        {
            return this.m_Page;
        }
    }

    [SerializeField]
    private Vector2 m_Page = new Vector2(1, 1);

    [SerializeField]
    private Vector2 cellGap = new Vector2(0, 0);
}
