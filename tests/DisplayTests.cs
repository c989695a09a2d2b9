/*
 * Checks the DragonBones UnityUGUIDisplay. Setting a new texture marks the material dirty until a
 * PreRender rebuild. Only a PreRender rebuild hands the shared mesh to the canvas renderer, and it
 * does not do so while the renderer is culled.
 */
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DisplayTests : EngineTest
{
    [Fact]
    public void NewTextureMarksTheMaterialDirty()
    {
        UnityUGUIDisplay display = Make<UnityUGUIDisplay>();
        Texture2D texture = new Texture2D(4, 4);
        display.texture = texture;
        Assert.True(display.isMaterialDirty);
        Assert.Same(texture, display.mainTexture);
        display.Rebuild(CanvasUpdate.PreRender);
        // Setting the same texture again after the rebuild leaves the material clean.
        display.texture = texture;
        Assert.False(display.isMaterialDirty);
    }

    [Fact]
    public void PreRenderRebuildHandsTheMeshUnlessCulled()
    {
        UnityUGUIDisplay display = Make<UnityUGUIDisplay>();
        Mesh first = new Mesh(), second = new Mesh();
        display.sharedMesh = first;
        // A Layout rebuild does not pass the mesh on.
        display.Rebuild(CanvasUpdate.Layout);
        Assert.Null(display.canvasRenderer.mesh);
        display.Rebuild(CanvasUpdate.PreRender);
        Assert.Same(first, display.canvasRenderer.mesh);
        display.sharedMesh = second;
        // While the renderer is culled, the new mesh is held back and the first one stays.
        display.canvasRenderer.cull = true;
        display.Rebuild(CanvasUpdate.PreRender);
        Assert.Same(first, display.canvasRenderer.mesh);
    }
}
