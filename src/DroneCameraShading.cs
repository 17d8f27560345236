using UnityEngine;

public class DroneCameraShading : MonoBehaviour
{
    public Material mat;
    float _lastUpdateTime;
    RenderTexture _lastTextureSource;

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        var controller = DroneController.active;
        // slightly stutter the displayed frame every second to simulate graphics rendered on hardware
        // significantly slower than the processor. Only a stuttering camera class keeps a frame; the
        // source is released after this call, so the kept frame is a copy.
        if (Time.time - _lastUpdateTime > 1 || (controller != null && !controller.stutteredRender))
        {
            if (_lastTextureSource == null) _lastTextureSource = new RenderTexture(source);
            Graphics.Blit(source, _lastTextureSource);
            _lastUpdateTime = Time.time;
        }
        if (controller != null)
        {
            // The camera class drives the shader's colour and noise levels through the active
            // drone.
            mat.SetFloat("_Colorfulness", controller.colorfulness);
            mat.SetFloat("_BlackNoise", controller.darkness);
        }
        Graphics.Blit(_lastTextureSource, destination, mat);
    }
}
