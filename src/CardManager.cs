/*
 * Unity component that only stores one Card object on a scene object.
 */
using UnityEngine;

public class CardManager : MonoBehaviour
{
    public Assets.Card Card;
}
