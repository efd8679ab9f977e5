/*
 * Unity component that only exposes a public Modal3DShow field for other code.
 */
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using UnityEngine;

public class ShowModalInUISceneItemBase : MonoBehaviour
{
    public Modal3DShow ModalShow;

}
