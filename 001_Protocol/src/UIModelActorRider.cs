/*
 * Rider variant that adds shader swapping for a chair. SaveAndChangeShaders switches every
 * material under the chair to one fixed shader and records which materials had one of two prop
 * shaders. RestoreShader puts those recorded shaders back. The record is keyed by material hash
 * code in _shaderDictionary, so a restore must follow a save on the same materials. Construction
 * only forwards to Rider.
 */
using System.Collections.Generic;
using System.Linq;
using ModestTree;
using UnityEngine;
using Zenject;

/// <summary>
/// 탑승 기능에 대응하는 객체.
/// </summary>
public class UIModelActorRider : Rider
{
    private const string ObjectA_Shader = "ElSalvador/Object_A";
    private const string Prop_Shader = "ElSalvador/Prop";
    private const string Prop_A_Shader = "ElSalvador/Prop_";

    private readonly Dictionary<int, Shader> _shaderDictionary = new Dictionary<int, Shader>();

    public UIModelActorRider(
        IUnit unit, 
        VehicleActor.Factory vehicleActorFactory,
        IUnityModel unityModel, 
        IRiderModel riderModel,
        IClassModelTable classModelTable,
        Model.SystemMessageService systemMessageService,
        IActorResources actorResources,
        DefItem.Ride defRide,
        DefItem.Chair defChair)
        : base(
            unit,
            vehicleActorFactory,
            unityModel, 
            riderModel, 
            classModelTable,
            systemMessageService,
            actorResources, 
            defRide, 
            defChair)
    {
    }

    private void SaveAndChangeShaders(Transform chairTransform)
    {
        if (chairTransform == null)
        {
            return;
        }

        _shaderDictionary.Clear();

        var renderers = chairTransform.gameObject.GetComponentsInChildren<Renderer>();
        // If the replacement shader cannot be found nothing is changed, though the earlier record
        // has already been cleared.
        var objectAShader = Shader.Find(ObjectA_Shader);

        if (objectAShader == null)
        {
            return;
        }

        var propShader = Shader.Find(Prop_Shader);
        var propAShader = Shader.Find(Prop_A_Shader);

        renderers.Select(e => e.materials)
            .Each(e =>
            {
                e.Each(material =>
                {
                    // Materials with any other shader are not recorded, so RestoreShader leaves
                    // them on the replacement shader.
                    switch (material.shader.name)
                    {
                        case Prop_Shader:
                            _shaderDictionary.Add(material.GetHashCode(), propShader);
                            break;
                        case Prop_A_Shader:
                            _shaderDictionary.Add(material.GetHashCode(), propAShader);
                            break;
                    }

                    material.shader = objectAShader;
                });
            });
    }

    private void RestoreShader(Transform chairTransform)
    {
        // chairTransform must be non-null here; the record is cleared once restoring is done.
        var renderers = chairTransform.gameObject.GetComponentsInChildren<Renderer>();

        renderers.Select(e => e.materials)
            .Each(e =>
            {
                e.Each(material =>
                {
                    Shader shader;
                    if (_shaderDictionary.TryGetValue(material.GetHashCode(), out shader))
                    {
                        material.shader = shader;
                    }
                });
            });

        _shaderDictionary.Clear();
    }
}
