/*
 * Reads each line typed into the console, echoes it to the log, and turns its words into actions
 * queued on the active drone, in the order they appear. Stop acts at once, and help only prints
 * the command table. After each line the field is cleared and refocused, so typing can go on.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ParseInput : MonoBehaviour
{
    public Text outputField;
    public InputField inputField;

    public void Start()
    {
        // onEndEdit fires when editing ends, such as on Enter, so each finished line goes through
        // OnNewInput.
        inputField.onEndEdit.AddListener(delegate
        {
            OnNewInput(inputField.text);
        });
        inputField.Select();
        inputField.ActivateInputField();
    }


    public void OnNewInput(string input)
    {
        OutputController.instance.Log(input, OutputController.MessageType.Input);
        inputField.text = string.Empty;
        Parse(input);

        inputField.Select();
        inputField.ActivateInputField();
    }

    void Parse(string input)
    {
        // Splits on single spaces; empty pieces from repeated spaces land on the empty case. The
        // phrase "what do i do" typed alone is kept whole, so that it reaches the help case.
        string[] commands = input.ToLower() == "what do i do" ? new[] { input } : input.Split(' ');
        for (int i = 0; i < commands.Length; i++)
        {
            switch (commands[i].ToLower())
            {
                case "":
                    break;
                case "fd":
                case "forward":
                case "advance":
                case "move":
                    // If the next word parses as an invariant-culture number, it is the distance
                    // and is skipped: fd 3 rt moves 3 m, then turns.
                    float dist;
                    try
                    {
                        dist = float.Parse(commands[i + 1], System.Globalization.CultureInfo.InvariantCulture);
                        i++;
                    }
                    catch (Exception)
                    {
                        // If the next word is not a number, or there is no next word, the move is
                        // 1 m and that word is read as its own command, so fd rt moves 1 m, then
                        // turns.
                        dist = 1;
                    }
                    DroneController.active.Enqueue(new Move(dist));
                    break;
                case "rt":
                case "right":
                case "cw":
                case "clockwise":
                case "turn":
                    // Turn commands always turn 90 degrees.
                    DroneController.active.Enqueue(new Turn(90, true));
                    break;
                case "lt":
                case "left":
                case "ccw":
                case "counterclockwise":
                case "unturn":
                    DroneController.active.Enqueue(new Turn(90, false));
                    break;
                case "pickup":
                    DroneController.active.Enqueue(new Pickup());
                    break;
                case "process":
                case "consume":
                case "eat":
                    DroneController.active.Enqueue(new Process());
                    break;
                case "inspect":
                    DroneController.active.Enqueue(new Inspect());
                    break;
                case "stop":
                    // Stop acts at once instead of being queued, so it can interrupt the action
                    // now running.
                    DroneController.active.StopAction();
                    break;
                case "h":
                case "help":
                case "assist":
                case "assistance":
                case "what do i do":
                    OutputController.instance.Log("COMMAND        | COST" + "\r\n" +
"fd [distance]  | 1kJ" + "\r\n" +
"rt / lt        | 1kJ" + "\r\n" +
"pickup         | 10kJ" + "\r\n" +
"process        | 20kJ" + "\r\n" +
"inspect        | 10kJ" + "\r\n" +
"stop           | 0kJ" + "\r\n" +
"h              | 0kJ"
, OutputController.MessageType.Output);
                    break;
                default:
                    // Unknown words are reported one at a time, and the words around them are
                    // still handled.
                    OutputController.instance.Log("Unknown Command: " + commands[i] + ". Input 'h' to receive assistance.", OutputController.MessageType.Error);
                    break;
            }
        }
    }
}
