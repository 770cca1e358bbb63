/*
 * An empty MonoBehaviour with only a public parameterless constructor.
 */
using UnityEngine;

public class IGame : MonoBehaviour
{

    public IGame() { }


}
