/*
 * Links a board object to a BoardModel. Init copies the object's current rotation and local
 * position into the model and classifies its facing. Each OnUpdate call then eases the rotation
 * toward the model's target and, when self-rotation is set, places the object at the model's
 * stored position.
 */
using System;
using UnityEngine;

public class BoardView : IBoard {

    private BoardModel m_boardModel;
    public GameObject mExportEffect;

	// Use this for initialization
	public void Init (BoardModel _boardModel) {
        m_boardModel = _boardModel;
        // The rotation has to be copied before SetAngleDirection, which reads it to pick the
        // facing code.
        m_boardModel.m_qEulerAngles.eulerAngles = transform.eulerAngles;
        Debug.Log(m_boardModel.m_qEulerAngles.eulerAngles.y);
        m_boardModel.SetAngleDirection();
        m_boardModel.m_v3Position = m_transform.localPosition;
	}
    void Start() {
        
    }
    public void OnUpdate()
    {
        if(m_boardModel != null)
        {
            
            // Each call closes a fixed fraction of the remaining gap, about 1/60 * 12 = 0.2 at 60
            // fps, so the board settles on the target without overshooting.
            m_transform.localRotation = Quaternion.Lerp(m_transform.localRotation, m_boardModel.m_qEulerAngles, Time.deltaTime * 12);
            if (m_boardModel.m_isRotationBySelf)
            {
                m_transform.localPosition = m_boardModel.m_v3Position;
            }
        }
    }
    public void ShowExportEffect(bool isShow)
    {
        mExportEffect.SetActive(isShow);
    }
    public void DestroyThis()///销毁门板
    {
        // Unity destroys the object at the end of the frame, so clearing the model first turns any
        // OnUpdate call made before then into a no-op.
        m_boardModel = null;
        UnityEngine.Object.Destroy(gameObject);
    }
}
