// Stand-in for Unity's UI (UnityEngine.UI) and scene loading (UnityEngine.SceneManagement): the members
// this game calls.
using System.Linq;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour { }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class InputField : MonoBehaviour
    {
        public int characterLimit;
        string value = "";

        // Cut to characterLimit, as typing into the field would be.
        public string text
        {
            get => value;
            set => this.value = characterLimit > 0 && value.Length > characterLimit ? value.Substring(0, characterLimit) : value;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene's objects are deactivated and dropped; the new scene is not in this code.
        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (GameObject g in Engine.Objects.Where(g => g.transform.parent == null).ToList())
            {
                g.SetActive(false);
            }
            Engine.Objects.Clear();
            Engine.Routines.Clear();
            Debug.Log("LoadScene " + sceneBuildIndex);
        }
    }
}
