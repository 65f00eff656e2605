// Stand-in for the game's 2D toolkit sprites (tk2d): collections of named sprite definitions,
// sprites that show one of them, and clip animators. Not the toolkit's code; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
    public string spriteCollectionName;
    public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];

    public int GetSpriteIdByName(string name) => Array.FindIndex(spriteDefinitions, d => d.name == name);
}

[Serializable]
public class tk2dSpriteDefinition
{
    public string name;
    /// <summary>
    /// Lower-left and upper-right corners in units (16 pixels a unit) from the sprite's origin.
    /// </summary>
    public Vector3 position0;
    public Vector3 position3;
}

public class tk2dBaseSprite : BraveBehaviour
{
    public enum Anchor { LowerLeft, LowerCenter, LowerRight, MiddleLeft, MiddleCenter, MiddleRight, UpperLeft, UpperCenter, UpperRight }

    public tk2dSpriteCollectionData collection;
    public int spriteId;
    public float HeightOffGround;

    public Renderer renderer => GetComponent<Renderer>() ?? gameObject.AddComponent<Renderer>();
    public tk2dSpriteDefinition CurrentSprite => collection.spriteDefinitions[spriteId];

    public void SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
    {
        collection = newCollection;
        SetSprite(newSpriteId);
    }

    public void SetSprite(string spriteName) => SetSprite(collection.GetSpriteIdByName(spriteName));

    public void SetSprite(int newSpriteId)
    {
        if (newSpriteId < 0 || newSpriteId >= collection.spriteDefinitions.Length)
            throw new ArgumentOutOfRangeException(nameof(newSpriteId), $"no sprite {newSpriteId} in {collection.spriteCollectionName}");
        spriteId = newSpriteId;
    }

    /// <summary>
    /// Moves the sprite so that the given anchor of its current definition sits at the local
    /// position.
    /// </summary>
    public void PlaceAtLocalPositionByAnchor(Vector3 position, Anchor anchor)
    {
        tk2dSpriteDefinition d = CurrentSprite;
        float x = d.position0.x + (d.position3.x - d.position0.x) * ((int)anchor % 3) / 2f;
        float y = d.position0.y + (d.position3.y - d.position0.y) * ((int)anchor / 3) / 2f;
        transform.localPosition = new Vector3(position.x - x, position.y - y, transform.localPosition.z);
    }

    public void UpdateZDepth()
    {
        Vector3 p = transform.position;
        transform.position = new Vector3(p.x, p.y, p.y - HeightOffGround);
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSpriteAnimation : MonoBehaviour
{
    public List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();

    public tk2dSpriteAnimationClip GetClipByName(string name) => clips.FirstOrDefault(c => c.name == name);
}

[Serializable]
public class tk2dSpriteAnimationClip
{
    public enum WrapMode { Loop, LoopSection, Once, PingPong, RandomFrame, RandomLoop, Single }

    public string name;
    public tk2dSpriteAnimationFrame[] frames;
    public float fps = 30f;
    public WrapMode wrapMode;
}

[Serializable]
public class tk2dSpriteAnimationFrame
{
    public tk2dSpriteCollectionData spriteCollection;
    public int spriteId;
}

public class tk2dSpriteAnimator : BraveBehaviour
{
    public tk2dSpriteAnimation Library;
    public int defaultClipId;
    public bool playAutomatically;

    public tk2dSpriteAnimationClip CurrentClip { get; private set; }
    public tk2dSpriteAnimationClip DefaultClip => Library.clips[defaultClipId];

    private void Start()
    {
        if (playAutomatically && CurrentClip == null)
            Play(DefaultClip);
    }

    public void Play(string name) => Play(Library.GetClipByName(name));

    public void Play(tk2dSpriteAnimationClip clip)
    {
        // Only the first frame is shown here and the clip never advances, whereas the toolkit's
        // animator steps through the frames at the clip's fps as time passes.
        CurrentClip = clip;
        tk2dSpriteAnimationFrame first = clip.frames.FirstOrDefault();
        if (first != null && sprite)
            sprite.SetSprite(first.spriteCollection, first.spriteId);
    }
}
