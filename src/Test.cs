/*
 * Builds a board model and its controller in Start, and binds the BoardView on the object "Stage1"
 * to that model. The O and P keys rebind to the BoardView of "Stage1" or "Stage2", which shares
 * the same model. Each frame, the controller updates before the current view.
 */
using UnityEngine;
public class Test : MonoBehaviour
{
    private BoardModel m_boardModel;
    private BoardView m_boardView;
    private BoardControl m_boardControl;

    private Game1Model m_game1Model;

    private GameObject m_stage;

    void Start()
    {
        m_game1Model = new Game1Model();
        m_boardModel = new BoardModel();
        m_boardControl = new BoardControl(m_boardModel);

        m_stage = GameObject.Find("Stage1");
        m_boardView = m_stage.GetComponent<BoardView>();
        m_boardView.Init(m_boardModel);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.O))
        {
            m_stage = GameObject.Find("Stage1");
            m_boardView = m_stage.GetComponent<BoardView>();
            // Init runs again with the same model, even when the same stage is chosen.
            m_boardView.Init(m_boardModel);
        }
        else if (Input.GetKeyDown(KeyCode.P))
        {
            m_stage = GameObject.Find("Stage2");
            m_boardView = m_stage.GetComponent<BoardView>();
            m_boardView.Init(m_boardModel);
        }

        m_boardControl.OnUpdate();
        m_boardView.OnUpdate();
    }
}
