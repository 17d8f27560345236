/*
 * Global console log. Each message is appended to one rich-text field in a colour set by its type,
 * and the oldest is dropped once more than maxLines messages are held.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class OutputController : MonoBehaviour
{
    public static OutputController instance { get; private set; }
    public Text textField;
    public int maxLines;
    /// <summary>
    /// Counts Log calls, not text lines, so a multi-line message such as the help table counts as
    /// one.
    /// </summary>
    int currentLines;
    public string errorColor = "#ff0000ff";
    public string outputColor = "#ffffffff";
    public string inputColor = "#999999ff";

    public enum MessageType
    {
        Error,
        Output,
        Input,
    }
    public void Awake()
    {
        instance = this;
    }
    public void Log(string s, MessageType type)
    {
        string color;
        switch (type)
        {
            case MessageType.Error:
                color = errorColor;
                break;
            case MessageType.Output:
                color = outputColor;
                break;
            case MessageType.Input:
                color = inputColor;
                break;
            default:
                color = "#00ff00ff";
                break;
        }
        // Once the count passes maxLines, the oldest message is cut at the newline that starts the next.
        currentLines++;
        if (currentLines > maxLines)
        {
            // Drops everything up to and including the first newline that comes before a colour
            // tag, so the kept text begins at a message's opening tag.
            var idx = textField.text.IndexOf(Environment.NewLine + "<color=");
            textField.text = textField.text.Substring(idx + Environment.NewLine.Length);
            currentLines--;
        }
        textField.text += Environment.NewLine;
        textField.text += "<color=" + color + ">";
        textField.text += s;
        textField.text += "</color>";

    }
}
