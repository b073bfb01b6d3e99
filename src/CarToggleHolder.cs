/*
 * Pairs a toggle on the same object with its default-car checkmark group.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class CarToggleHolder : MonoBehaviour {
  public GUIGroup defaultCarCheckmark;

  public Toggle toggle {
    get { return GetComponent<Toggle>(); }
  }
}
