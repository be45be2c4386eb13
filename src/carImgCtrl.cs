using UnityEngine;

public class carImgCtrl : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        transform.SetSiblingIndex(-1);//此方法是设置该物体在父物体中的深度，即渲染顺序。
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
