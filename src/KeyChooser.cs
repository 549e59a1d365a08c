using UnityEngine;

/// <summary>
/// The start screen's car key: shows the key of the selected car.
/// </summary>
public class KeyChooser : MonoBehaviour
{
    // One key per car, in CarDefinitions.CarEnum order.
    [SerializeField] private GameObject[] keys;

    /// <summary>
    /// Re-reads the selected car, e.g. after a purchase.
    /// </summary>
    public void Refresh()
    {
        int selected = (int)PlayerPrefsAdapter.SelectedCar;
        for (int i = 0; i < keys.Length; i++)
        {
            keys[i].SetActive(i == selected);
        }
    }
}
