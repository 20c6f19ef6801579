using UnityEngine;

public static class TextUtility
{
    /// <summary>
    /// Breaks the text at spaces so that no line is wider than maxWidth, measured by the text
    /// mesh's renderer. A single word wider than maxWidth keeps a line of its own.
    /// </summary>
    public static void WrapTextMesh(TextMesh textMesh, float maxWidth)
    {
        Renderer renderer = textMesh.GetComponent<Renderer>();
        string[] words = textMesh.text.Split(' ');
        string result = "";
        string line = "";
        foreach (string word in words)
        {
            textMesh.text = line.Length == 0 ? word : line + " " + word;
            if (line.Length > 0 && renderer.bounds.size.x > maxWidth)
            {
                result += line + "\n";
                line = word;
            }
            else
            {
                line = textMesh.text;
            }
        }
        textMesh.text = result + line;
    }
}
