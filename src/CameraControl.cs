using UnityEngine;

/// <summary>Marks the main camera; the shop and inventory only look it up.</summary>
public class CameraControl : MonoBehaviour
{
}
