/*
 * Provides profiling toggles. Three switches mute every AudioSource, deactivate every
 * ParticleSystem's object, or swap every renderer's shader to Custom/Unlit, and each saves the
 * prior state in a dictionary so switching it off restores it. Load tests add synthetic work: a
 * CPU option makes Update spin an empty loop each frame, vertex options spawn Quad primitives, and
 * alpha options spawn quads drawn with alphaTest. Each load option passes its size as the menu
 * context, which the getters and setters cast back to int as their key. DoSetup builds the shared
 * quad mesh that alpha quads use.
 */
using System;
using System.Collections.Generic;
using JalriNor.Global;
using JalriNor.Global.Dhud;
using Object = UnityEngine.Object;
using Camera = UnityEngine.Camera;
using GameObject = UnityEngine.GameObject;
using AudioSource = UnityEngine.AudioSource;
using UnityEngine;
using ParticleSystem = UnityEngine.ParticleSystem;

class ZGDfiDhudModuleOptimization : ZDhudModule {
    // Public members
    public Material alphaTest;

    // Public methods
    protected override void DoSetup() {
        _meshQuad = CreateQuadMesh();

        // These getters read the cached flags, not scene state, so a checkbox shows what was last
        // requested.
        menuBuilder.AddEditBool("Optimization/Disable sounds", null, xContext => _areSoundsDisabled, SetSoundsDisabled);
        menuBuilder.AddEditBool("Optimization/Disable particles", null, xContext => _areParticlesDisabled, SetParticlesDisabled);
        menuBuilder.AddEditBool("Optimization/Disable shaders", null, xContext => _areShadersDisabled, SetShadersDisabled);
        menuBuilder.AddButton("Optimization/Dump cameras", null, DumpCameras);

        menuBuilder.AddLabel("Optimization/Test CPU");
        menuBuilder.AddEditBool("Optimization/CPU 1k", 1000, GetCpuLoadEnabled, SetCpuLoadEnabled);
        menuBuilder.AddEditBool("Optimization/CPU 5k", 5000, GetCpuLoadEnabled, SetCpuLoadEnabled);
        menuBuilder.AddEditBool("Optimization/CPU 20k", 20000, GetCpuLoadEnabled, SetCpuLoadEnabled);
        menuBuilder.AddLabel("Optimization/Test Vertex");
        menuBuilder.AddEditBool("Optimization/Vertex 2400", 2400, GetVertexLoadEnabled, SetVertexLoadEnabled);
        menuBuilder.AddEditBool("Optimization/Vertex 12k", 12000, GetVertexLoadEnabled, SetVertexLoadEnabled);
        menuBuilder.AddEditBool("Optimization/Vertex 60k", 60000, GetVertexLoadEnabled, SetVertexLoadEnabled);
        menuBuilder.AddLabel("Optimization/Test Alpha");
        menuBuilder.AddEditBool("Optimization/Alpha 1", 1, GetAlphaLoadEnabled, SetAlphaLoadEnabled);
        menuBuilder.AddEditBool("Optimization/Alpha 100", 100, GetAlphaLoadEnabled, SetAlphaLoadEnabled);
        menuBuilder.AddEditBool("Optimization/Alpha 500", 500, GetAlphaLoadEnabled, SetAlphaLoadEnabled);
        menuBuilder.AddEditBool("Optimization/Alpha 1k", 1000, GetAlphaLoadEnabled, SetAlphaLoadEnabled);
    }

    private void SetSoundsDisabled(object context, bool isDisabled) {
        _areSoundsDisabled = isDisabled;
        if(isDisabled) {
            var audioSources = FindObjectsOfType(typeof(AudioSource));
            foreach(AudioSource xAudioSource in audioSources) {
                // Only sources that exist at this moment are recorded and muted; sources created
                // afterwards are left as they are.
                _originalSoundsState[xAudioSource] = xAudioSource.mute;
                xAudioSource.mute = true;
            }
        } else {
            foreach(var xOriginalSoundState in _originalSoundsState) {
                // A destroyed source compares equal to null under Unity's object equality, so it
                // is skipped instead of accessed.
                if(xOriginalSoundState.Key != null) {
                    xOriginalSoundState.Key.mute = xOriginalSoundState.Value;
                }
            }
            _originalSoundsState.Clear();
        }
    }

    private void SetParticlesDisabled(object context, bool isDisabled) {
        _areParticlesDisabled = isDisabled;
        if(isDisabled) {
            var particleSystems = FindObjectsOfType(typeof(ParticleSystem));
            foreach(ParticleSystem xParticleSystem in particleSystems) {
                // The saved value is activeSelf, not activeInHierarchy. A system under an inactive
                // parent therefore keeps its own state on restore.
                _originalParticlesState[xParticleSystem] = xParticleSystem.gameObject.activeSelf;
                // Deactivating the whole GameObject also stops every other component on it, not
                // just the particle system.
                xParticleSystem.gameObject.SetActive(false);
            }
        } else {
            foreach(var xOriginalParticlesState in _originalParticlesState) {
                if(xOriginalParticlesState.Key != null) {
                    xOriginalParticlesState.Key.gameObject.SetActive(xOriginalParticlesState.Value);
                }
            }
            _originalParticlesState.Clear();
        }
    }

    private void SetShadersDisabled(object context, bool isDisabled) {
        _areShadersDisabled = isDisabled;
        if(isDisabled) {
            var renderers = FindObjectsOfType(typeof(Renderer));
            // One shader looked up by name is given to every renderer found.
            Shader simpleShader = Shader.Find("Custom/Unlit");
            foreach(Renderer xRenderer in renderers) {
                // Renderer.material hands back a per-renderer material instance, so the shader is
                // saved and restored on that instance, not on the shared material.
                _originalShaders[xRenderer] = xRenderer.material.shader;
                xRenderer.material.shader = simpleShader;
            }
        } else {
            foreach(var xOriginalShader in _originalShaders) {
                if(xOriginalShader.Key != null) {
                    xOriginalShader.Key.material.shader = xOriginalShader.Value;
                }
            }
            _originalShaders.Clear();
        }
    }

    private void DumpCameras(object context) {
        var cameras = FindObjectsOfType(typeof(Camera));
        for(int i = 0; i < cameras.Length; i++) {
        }
    }

    private bool GetCpuLoadEnabled(object context) {
        // True only for the option whose size matches the active cycle count, so the three CPU
        // options act like a radio group. After 1k and then 5k are enabled, 1k and 20k read false.
        var result = _isCpuLoadEnabled && _cpuLoadCycles == (int)context;
        return result;
    }

    private void SetCpuLoadEnabled(object context, bool isEnabled) {
        // Disabling any CPU option turns the load off entirely, whichever size was active.
        _cpuLoadCycles = (int)context;
        _isCpuLoadEnabled = isEnabled;
    }

    private bool GetVertexLoadEnabled(object context) {
        return _vertexLoadCache.ContainsKey((int)context);
    }

    private void SetVertexLoadEnabled(object context, bool isEnabled) {
        int quadCount = (int)context;
        if(!isEnabled) {
            // The entry's objects are destroyed and its key removed, which makes
            // GetVertexLoadEnabled read false again.
            var objs = _vertexLoadCache[quadCount];
            _vertexLoadCache.Remove(quadCount);
            foreach(var xObj in objs) {
                Destroy(xObj);
            }
        } else {
            // The requested count is divided by 8 to get the object count. 2400 gives 300 quads,
            // 12k gives 1500, and 60k gives 7500.
            int objCount = quadCount/8;
            var objs = new GameObject[objCount]; 
            // Every object is placed at the same point 15 units along +Z, so they overlap.
            Vector3 pos = new Vector3(0, 0, 15);
            for(int i = 0; i < objCount; i++) {
                var obj = GameObject.CreatePrimitive(PrimitiveType.Quad);
                // The primitive's collider is disabled so the test adds rendering cost only.
                obj.GetComponent<Collider>().enabled = false;
                obj.transform.position = pos;
                objs[i] = obj;
            }
            _vertexLoadCache[quadCount] = objs;
        }
    }

    private bool GetAlphaLoadEnabled(object context) {
        return _alphaLoadCache.ContainsKey((int)context);
    }

    private void SetAlphaLoadEnabled(object context, bool isEnabled) {
        int quadCount = (int)context;
        if(!isEnabled) {
            var objs = _alphaLoadCache[quadCount];
            _alphaLoadCache.Remove(quadCount);
            foreach(var xObj in objs) {
                Destroy(xObj);
            }
        } else {
            // One object per unit of count, so the 1k option spawns 1000 objects, each with its
            // own renderer but the shared _meshQuad.
            var objs = new GameObject[quadCount];
            Vector3 pos = new Vector3(0, 0, 15);
            for(int i = 0; i < quadCount; i++) {
                var obj = new GameObject();
                obj.AddComponent<MeshRenderer>();
                obj.AddComponent<MeshFilter>().mesh = _meshQuad;
                obj.renderer.material = alphaTest;
                obj.transform.position = pos;
                objs[i] = obj;
            }
            _alphaLoadCache[quadCount] = objs;
        }
    }

    // Private methods
    private Mesh CreateQuadMesh() {
        // Builds a 2x2 quad in the XZ plane at y = 0, centred on the origin, with UVs matching its
        // corners. Triangles (0,1,2) and (2,1,3) cover it.
        var mesh = new Mesh();
        var vertices = new[] {
            new Vector3(1, 0, 1),
            new Vector3(1, 0, -1),
            new Vector3(-1, 0, 1),
            new Vector3(-1, 0, -1)
        };
        var uvs = new[] {
            new Vector2(1, 1),
            new Vector2(1, 0),
            new Vector2(0, 1),
            new Vector2(0, 0)
        };
        var triangles = new[] {
            0, 1, 2,
            2, 1, 3
        };

        mesh.vertices = vertices;
        mesh.uv = uvs;
        mesh.triangles = triangles;
        return mesh;
    }

    // Private

    private bool _isCpuLoadEnabled = false;
    /// <summary>
    /// Iterations Update runs each frame while the CPU load is on; set to the size of whichever CPU
    /// option was toggled last.
    /// </summary>
    private int _cpuLoadCycles = 0;
    private Dictionary<AudioSource, bool> _originalSoundsState = new Dictionary<AudioSource, bool>();
    private Dictionary<ParticleSystem, bool> _originalParticlesState = new Dictionary<ParticleSystem, bool>();
    private Dictionary<Renderer, Shader> _originalShaders = new Dictionary<Renderer, Shader>();
    /// <summary>
    /// Keyed by the option's count. A key being present means that load is active.
    /// </summary>
    private Dictionary<int, GameObject[]> _vertexLoadCache = new Dictionary<int, GameObject[]>();
    private Dictionary<int, GameObject[]> _alphaLoadCache = new Dictionary<int, GameObject[]>();
    private Mesh _meshQuad;
    private bool _areSoundsDisabled = false;
    private bool _areParticlesDisabled = false;
    private bool _areShadersDisabled = false;

    private void Update() {
        // Runs every frame while enabled. At 20k the loop counts down 20000 times before the frame
        // goes on.
        if(_isCpuLoadEnabled) {
            for(int i = _cpuLoadCycles; i > 0; i--)
                ;
        }
    }
}
