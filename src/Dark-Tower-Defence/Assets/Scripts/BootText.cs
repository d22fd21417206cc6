/*
 * Types boot messages into every TextMeshProUGUI under this object, pairing the i-th text with
 * textToWrite[i] through its own TextWriter, which is given 0.05. Disabling the object clears all
 * the texts and resets every writer.
 */
using UnityEngine;
using TMPro;

public class BootText : MonoBehaviour
{
    bool hasStarted = false;
    private TextWriter[] textWriters;

    TextMeshProUGUI[] bootText;

    public string[] textToWrite;

    private void Start()
    {
        // Awake has already filled bootText, so textToWrite needs at least as many entries as
        // there are child texts.
        textWriters = new TextWriter[bootText.Length];

        for (int i = 0; i < bootText.Length; i++)
        {
            TextWriter writer = new TextWriter();
            writer.AddWriter(bootText[i], textToWrite[i], .05f);
            textWriters[i] = writer;
        }
    }

    private void Awake()
    {
        bootText = GetComponentsInChildren<TextMeshProUGUI>();
    }

    private void OnDisable()
    {
        for(int j = 0; j < bootText.Length; j++)
        {
            bootText[j].text = "";
        }

        for (int i = 0; i < textWriters.Length; i++)
        {
            textWriters[i].ResetWriter();
        }
    }

    void Update()
    {
        for (int i = 0; i < textWriters.Length;i++)
        {
            StartCoroutine(textWriters[i].WriterStart(i));
        }
    }
}
