using UnityEngine;

/// <summary>
/// A menu button drawn with a text mesh, which Control fills with the localized label.
/// </summary>
public class TeeterButton : MonoBehaviour
{
    public TextMesh textMesh;
}
