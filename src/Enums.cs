/*
 * Drone build options and the three screens the UI can show.
 */
using UnityEngine;

public enum CPUClass { Basic, Advanced }
public enum CameraClass { Single, BlackWhite, Color }
public enum GameView { DroneCreation, WarpSelection, DroneControl }
