/*
 * Writes the product name from Player Settings into the attached Text once, on Awake.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class ApplicationNameText : MonoBehaviour
{
    void Awake()
    {
        GetComponent<Text>().text = Application.productName;
    }
}
