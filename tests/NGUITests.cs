using Lobby;
using UnityEngine;
using Xunit;

public class NGUITests
{
    [Fact]
    public void StatusControllerButtonClickSwapsTheButtonSpriteAndShowsTheControlledObjects()
    {
        EngineHost.Reset();
        var buttonObject = new GameObject("StatusButton");
        var sprite = buttonObject.AddComponent<UISprite>();
        sprite.spriteName = "btn_off";
        var button = buttonObject.AddComponent<UIButton>();
        button.pressedSprite = "btn_on";
        var panel = new GameObject("StatusPanel");
        var controller = new GameObject("Status").AddComponent<StatusController>();
        controller.toogleButton = button;
        controller.ControlledObject = new[] { panel };

        EngineHost.RunFrame();
        Assert.False(panel.activeSelf);

        ButtonTool.SimulateClick(buttonObject);
        Assert.True(controller.activeStatus);
        Assert.True(panel.activeSelf);
        Assert.Equal("btn_on", sprite.spriteName);

        ButtonTool.SimulateClick(buttonObject);
        Assert.False(panel.activeSelf);
        Assert.Equal("btn_off", sprite.spriteName);
    }
}
