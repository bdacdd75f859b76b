/*
 * Wraps a Unity Animator behind IAnimatorModel so callers can drive parameters, states and
 * playback without checking for a missing or destroyed animator. Most members test the animator
 * first. When it is missing, they quietly return a neutral value (false, zero, null, a default
 * struct or AlwaysAnimate) or do nothing. A nested null object implements the same interface with
 * fixed neutral results and is exposed as AnimatorModel.Null. The animator can be swapped at
 * runtime with SetAnimator, and every call reads the current reference.
 */
using UnityEngine;

public class AnimatorModel : 
    Mvc.Model, 
    IAnimatorModel
{
    /// <summary>
    /// Null object behind AnimatorModel.Null. Its queries give false, zero, null or default, its
    /// setters and Play do nothing, and IsValid is false. Enable, applyRootMotion, cullingMode and
    /// speed are plain auto-properties: they keep whatever is written but touch no animator.
    /// </summary>
    private class NullAnimatorModel : IAnimatorModel
    {
        public NullAnimatorModel() { }

        public bool  Enable { get; set; }

        public bool applyRootMotion { get; set; }

        public AnimatorCullingMode cullingMode { get; set; }

        public bool isInitialized => false;
        public float speed { get; set; }

        public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex) => default(AnimatorTransitionInfo);
        public T     GetBehaviour<T>()                                          where T : StateMachineBehaviour => null;
        public T[] GetBehaviours<T>() where T : StateMachineBehaviour => null;
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) => null;
        public AnimatorStateInfo  GetCurrentAnimatorStateInfo(int layerIndex) => default(AnimatorStateInfo);
        public AnimatorClipInfo[] GetNextAnimatorClipInfo(int layerIndex) => null;
        public AnimatorStateInfo  GetNextAnimatorStateInfo(int layerIndex) => default(AnimatorStateInfo);

        public bool  GetBool(string                                  name) => false;
        public bool  GetBool(int                                     id)   => false;
        public void  SetBool(int                                     id,    bool value) {}
        public void  SetBool(string                                  name,  bool value) {}
        public float GetFloat(string                                 name) => 0;
        public float GetFloat(int                                    id) => 0;
        public void  SetFloat(int                                    id,    float value) {}
        public void  SetFloat(string                                 name,  float value) {}
        public void  SetFloat(string                                 name,  float value, float dampTime, float deltaTime) {}
        public void  SetFloat(int                                    id,    float value, float dampTime, float deltaTime) {}
        public int   GetInteger(string                               name) => 0;
        public int   GetInteger(int                                  id) => 0;
        public void  SetInteger(string name, int value) {}
        public void  SetInteger(int id, int value) {}
        public void  ResetTrigger(int id) {}
        public void  ResetTrigger(string name) {}
        public void  SetTrigger(int id) {}
        public void  SetTrigger(string name) {}

        public bool HasState(int layerIndex, int stateID) => false;
        public bool IsInTransition(int layerIndex)        => false;

        public void Play(int stateNameHash) {}
        public void Play(string stateName) {}
        public void Play(string stateName,    int layer) {}
        public void Play(int stateNameHash, int layer) {}

        public bool IsInState(int layerIndex, string stateName) => false;
        public bool IsInState(int layerIndex, int stateHash) => false;
        public bool IsInState(string stateName) => false;
        public bool IsInState(int stateHash) => false;
        /// <summary>
        /// The null object reports -1 for both state hashes, while an AnimatorModel without a valid
        /// animator reports 0. Code that compares hashes therefore sees different sentinels
        /// depending on which object it holds.
        /// </summary>
        public int GetCurrentStateHash() => -1;
        public int GetNextStateHash() => -1;
        public void SetAnimator(Animator animator) { }
        public bool IsValid() => false;
    }

    /// <summary>
    /// Zenject factory type with the same parameter and result types as
    /// AnimatorModelFactory.Create.
    /// </summary>
    public class Factory : Zenject.Factory<Transform, RuntimeAnimatorController, IAnimatorModel>
    {
    }

    /// <summary>
    /// May be null or a destroyed Unity object; members guard against both before touching it.
    /// </summary>
    private Animator _animator;

    /// <summary>
    /// A null animator is accepted here; the wrapper then returns neutral results until SetAnimator
    /// supplies one.
    /// </summary>
    public AnimatorModel(Animator animator)
    {
        SetAnimator(animator);
    }

    public bool Enable
    {
        // Reports false for a missing or destroyed animator, even after Enable was set to true.
        get => IsValid() && _animator.enabled;

        set
        {
            // Unity's == treats a destroyed Animator as null, so a write to a missing or destroyed
            // animator is dropped rather than throwing.
            if (_animator == null)
            {
                return;
            }

            _animator.enabled = value;
        }
    }

    public bool applyRootMotion
    {
        get
        {
            if (!IsValid())
                return false;
            
            return _animator.applyRootMotion;
        }
        set
        {
            if (_animator == null)
            {
                return;
            }

            _animator.applyRootMotion = value;
        }
    }

    public AnimatorCullingMode cullingMode
    {
        get
        {
            // Without a valid animator the getter reports AlwaysAnimate, and the setter ignores
            // the value.
            if (!IsValid())
                return AnimatorCullingMode.AlwaysAnimate;

            return _animator.cullingMode;
        }
        set
        {
            if (_animator == null)
            {
                return;
            }

            _animator.cullingMode = value;
        }
    }

    public bool isInitialized
    {
        get
        {
            // A missing or destroyed animator counts as not initialized.
            if (_animator == null)
            {
                return false;
            }

            return _animator.isInitialized;
        }
    }

    public float speed
    {
        get
        {
            if (!IsValid())
                return 0.0f;
            
            return _animator.speed;
        } 
        set
        { 
            if (!IsValid())
                return;

            _animator.speed = value;
        }
    }

    public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex)
    {
        // Without a valid animator the default struct comes back, so callers cannot tell that case
        // from genuinely zeroed info.
        if (!IsValid())
            return default(AnimatorTransitionInfo);   
        
        return _animator.GetAnimatorTransitionInfo(layerIndex);
    }

    public T GetBehaviour<T>() where T : StateMachineBehaviour
    {
        // Null here means either no animator or no behaviour of type T, so callers must null-check
        // the result.
        if (!IsValid())
            return null;     
        
        return _animator.GetBehaviour<T>();
    }

    public T[] GetBehaviours<T>() where T : StateMachineBehaviour
    {
        // The array getters return null rather than an empty array when there is no animator, so
        // callers that loop over the result must check for null first.
        if (!IsValid())
            return null;    
        
        return _animator.GetBehaviours<T>();
    }

    public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
    {
        if (!IsValid())
            return null;        
        
        return _animator.GetCurrentAnimatorClipInfo(layerIndex);
    }

    public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
    {
        if (!IsValid())
            return default(AnimatorStateInfo);          
        
        return _animator.GetCurrentAnimatorStateInfo(layerIndex);
    }

    public AnimatorClipInfo[] GetNextAnimatorClipInfo(int layerIndex)
    {
        if (!IsValid())
            return null;           
        
        return _animator.GetNextAnimatorClipInfo(layerIndex);
    }

    public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
    {
        if (!IsValid())
            return default(AnimatorStateInfo);          
        
        return _animator.GetNextAnimatorStateInfo(layerIndex);
    }

    public bool GetBool(string name)
    {
        if (_animator == null)
        {
            return false;
        }
        return _animator.GetBool(name);
    }

    public bool GetBool(int id)
    {
        if (!IsValid())
            return false;  
        
        return _animator.GetBool(id);
    }

    public void SetBool(int id, bool value)
    {
        // Writes are dropped silently, so a parameter set before SetAnimator supplies an animator
        // is lost, not queued.
        if (!IsValid())
            return;
        
        _animator.SetBool(id, value);
    }

    public void SetBool(string name, bool value)
    {
        if (!IsValid())
            return;
        
        _animator.SetBool(name, value);
    }

    public float GetFloat(string name)
    {
        if (_animator == null)
        {
            return 0.0f;
        }

        return _animator.GetFloat(name);
    }

    public float GetFloat(int id)
    {
        if (!IsValid())
            return 0.0f;         
        
        return _animator.GetFloat(id);
    }

    public void SetFloat(int id, float value)
    {
        if (!IsValid())
            return;    
        
        _animator.SetFloat(id, value);
    }

    public void SetFloat(string name, float value)
    {
        if (!IsValid())
            return;        
        
        _animator.SetFloat(name, value);
    }

    /// <summary>
    /// Damped variant: Unity moves the parameter toward value over dampTime, using deltaTime as the
    /// frame step. It has to be called every frame for the parameter to converge.
    /// </summary>
    public void SetFloat(string name, float value, float dampTime, float deltaTime)
    {
        if (!IsValid())
            return;            
        
        _animator.SetFloat(name, value, dampTime, deltaTime);
    }

    public void SetFloat(int id, float value, float dampTime, float deltaTime)
    {
        if (!IsValid())
            return;          
        
        _animator.SetFloat(id, value, dampTime, deltaTime);
    }

    public int GetInteger(string name)
    {
        if (!IsValid())
            return 0;   
        
        return _animator.GetInteger(name);
    }

    public int GetInteger(int id)
    {
        if (!IsValid())
            return 0;       
        
        return _animator.GetInteger(id);
    }

    public void SetInteger(string name, int value)
    {
        if (!IsValid())
            return;         
        
        _animator.SetInteger(name, value);
    }

    public void SetInteger(int id, int value)
    {
        if (!IsValid())
            return;           
        
        _animator.SetInteger(id, value);
    }

    public void ResetTrigger(int id)
    {
        if (!IsValid())
            return;          
        
        _animator.ResetTrigger(id);
    }

    public void ResetTrigger(string name)
    {
        if (!IsValid())
            return;       
        
        _animator.ResetTrigger(name);
    }

    public void SetTrigger(int id)
    {
        if (!IsValid())
            return;            
        
        _animator.SetTrigger(id);
    }

    public void SetTrigger(string name)
    {
        if (!IsValid())
            return;          
        
        _animator.SetTrigger(name);
    }
    
    public bool HasState(int layerIndex, int stateID)
    {
        if (!IsValid())
            return false;
        
        return _animator.HasState(layerIndex, stateID);
    }

    public bool IsInTransition(int layerIndex)
    {
        if (!IsValid())
            return false;       
        
        return _animator.IsInTransition(layerIndex);
    }

    /// <summary>
    /// The single-argument Play overloads always play on layer 0; the layer overloads handle other
    /// layers.
    /// </summary>
    public void Play(int stateNameHash)
    {
        if (!IsValid())
            return;         
        
        _animator.Play(stateNameHash, 0);
    }

    public void Play(string stateName)
    {
        if (!IsValid())
            return;        
        
        _animator.Play(stateName, 0);
    }

    public void Play(string stateName, int layer)
    {
        if (!IsValid())
            return;          
        
        _animator.Play(stateName, layer);
    }

    public void Play(int stateNameHash, int layer)
    {
        if (!IsValid())
            return;          
        
        _animator.Play(stateNameHash, layer);
    }
    
    public bool IsInState(int layerIndex, string stateName)
    {
        if (!IsValid())
            return false;

        return _animator.IsInState(layerIndex, stateName);
    }
    
    public bool IsInState(int layerIndex, int stateHash)
    {
        if (!IsValid())
            return false;

        return _animator.IsInState(layerIndex, stateHash);
    }
    
    public bool IsInState(string stateName)
    {
        if (!IsValid())
            return false;

        return _animator.IsInState(stateName);
    }
    
    public bool IsInState(int stateHash)
    {
        if (!IsValid())
            return false;

        return _animator.IsInState(stateHash);
    }

    /// <summary>
    /// Reads layer 0's full path hash, not the short name hash, so compare it with full-path
    /// hashes. It returns 0 when there is no valid animator or the animator is not yet initialized.
    /// </summary>
    public int GetCurrentStateHash()
    {
        if (!IsValid())
            return 0;
        
        if (!_animator.isInitialized) {
            return 0;
        }
        
        return _animator.GetCurrentAnimatorStateInfo(0).fullPathHash;
    }

    /// <summary>
    /// Uses the same checks as GetCurrentStateHash but reads layer 0's next-state info.
    /// </summary>
    public int GetNextStateHash()
    {
        if (!IsValid())
            return 0;
        
        if (!_animator.isInitialized) {
            return 0;
        }

        return _animator.GetNextAnimatorStateInfo(0).fullPathHash;
    }

    /// <summary>
    /// Replaces the wrapped animator without any check; passing null switches every later call to
    /// its neutral fallback.
    /// </summary>
    public void SetAnimator(Animator animator)
    {
        _animator = animator;
    }

    /// <summary>
    /// Unity's overloaded == also counts a destroyed Animator as null, while ReferenceEquals tests
    /// for a true null reference.
    /// </summary>
    public bool IsValid() => _animator != null && !ReferenceEquals(_animator, null);

    /// <summary>
    /// AnimatorModelFactory returns this shared instance when it finds no Animator. Because one
    /// null object serves every caller, values written to its auto-properties are visible to all of
    /// them.
    /// </summary>
    public static IAnimatorModel Null = new NullAnimatorModel();
}
