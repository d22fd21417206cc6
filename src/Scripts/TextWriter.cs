/*
 * Reveals a string in a text field one character at a time at a fixed delay per character.
 * AddWriter must be called before WriterStart, which then calls Write every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class TextWriter
{
    private TextMeshProUGUI uiText;
    private string toWrite;
    private int characterIndex;
    private float timePerCharacter;
    private float timer;

    
    public void AddWriter(TextMeshProUGUI uiText, string toWrite, float timePerCharacter)
    {
        this.uiText = uiText;
        this.toWrite = toWrite;
        this.timePerCharacter = timePerCharacter;
        this.characterIndex = 0;
    }

    public void Write()
    {
        if (uiText != null)
        {


            if (characterIndex >= toWrite.Length)
            {
                return;
            }
            // The timer starts at zero, so the first call shows a character at once. Later calls
            // show at most one character each, however large deltaTime is.
            timer -= Time.deltaTime;
            if (timer <= 0f)
            {
                timer += timePerCharacter;
                characterIndex++;
                uiText.text = toWrite.Substring(0, characterIndex);


            }
        }
    }

    public IEnumerator WriterStart(float startTime)
    {
        yield return new WaitForSeconds(startTime);
        // Ends once every character is shown; ResetWriter only rewinds the index and leaves the
        // timer and text as they are.
        while (characterIndex < toWrite.Length)
        {
            Write();
            yield return null;
        }
    }

    public void ResetWriter()
    {
        characterIndex = 0;
    }
    

}
