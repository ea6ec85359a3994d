using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game's two scenes, built in code as the engine would load them from the build settings:
/// no art, so sounds are silent placeholders and materials are blank.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        SceneManager.scenes["Main Menu"] = MainMenu;
        SceneManager.scenes["Main Level"] = MainLevel;
    }

    static void MainMenu()
    {
        new GameObject("Play Button").AddComponent<MainMenu>();
    }

    /// <summary>Units: the player is 1 wide and 2 tall, the ground's top is at y 0.</summary>
    static void MainLevel()
    {
        Text textBox = new GameObject("Text Box").AddComponent<Text>();
        Image black = new GameObject("Black").AddComponent<Image>();
        black.color = new Color(0, 0, 0);

        GameObject player = Block("Player", "Player", -0.5f, 0.5f, 0, 2);
        player.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ;
        player.AddComponent<AudioSource>();
        GameObject mesh = Child("Mesh", player);
        mesh.AddComponent<Animator>();
        Child("Glow", player).AddComponent<ParticleSystem>();
        GameObject ambient = Child("Ambient Sound", player);
        ambient.AddComponent<AudioSource>();
        ambient.AddComponent<AmbientSoundHandler>().Set("windSound", new AudioClip("wind", 4)).Set("shiftSound", new AudioClip("shift", 2));
        Camera cam = Child("Main Camera", player).AddComponent<Camera>();
        cam.transform.localPosition = new Vector3(0, 1, -10);
        CharacterScript character = player.AddComponent<CharacterScript>();
        character.moveSpeed = 12500;
        character.topSpeed = 10;
        character.fallSpeed = 100;
        character.jumpVel = 200;
        character.textBox = textBox;
        character.cam = cam;
        character.black = black;
        character.characterMesh = mesh;
        character.Set("footSounds", Enumerable.Range(0, 7).Select(i => new AudioClip(i == 6 ? "jump" : "footstep " + i, 0.15f)).ToArray());

        Block("Ground", "Ground", -30, 13, -1, 0);
        // Left of the start: the beast, whose charge runs along +x through the start, and the end behind it.
        Block("End", "EndTrigger", -24, -22, 0, 2, true);
        GameObject beast = Block("Beast", "Untagged", -15, -13, 0, 2);
        BoxCollider sight = beast.AddComponent<BoxCollider>();
        sight.center = new Vector3(4, 0.4f, 0);
        sight.size = new Vector3(14, 2.8f, 1);
        sight.isTrigger = true;
        beast.AddComponent<AudioSource>();
        GameObject[] eyes = { Child("Eye 1", beast), Child("Eye 2", beast) };
        foreach (GameObject eye in eyes)
        {
            eye.AddComponent<MeshRenderer>().material.color = new Color(0, 0, 0);
        }
        beast.AddComponent<BeastBehaviour>().Set("chargeDistance", 14f).Set("warpHere", Point("Beast Warp Point", 3, 1))
            .Set("smoke", Child("Smoke", beast).AddComponent<ParticleSystem>()).Set("power", Child("Power", beast).AddComponent<ParticleSystem>())
            .Set("eye1", eyes[0]).Set("eye2", eyes[1]).Set("normal", new Color(1, 0, 0)).Set("stunned", new Color(0, 0.6f, 1))
            .Set("warySound", new AudioClip("wary growl", 2)).Set("chargeSound", new AudioClip("charge", 1.5f));
        Npc("Courage NPC", 0, 7);
        Platform("Wall", 10, 11, 0, 4, 1, 0);
        Platform("Courage Bridge", 13, 17, -1, 0, 0, 0);
        Platform("Snowfield", 17, 26, -1, 0, 2, 0);
        Npc("Desperation NPC", 1, 20);
        Platform("Desperation Bridge", 26, 29, -1, 0, 0, 1);
        Block("Far Ground", "Ground", 29, 46, -1, 0);
        Block("Campfire", "Untagged", 30, 31, 0, 1, true).AddComponent<CampfireBehavior>();
        GameObject snowball = Block("Snowball", "Snowball", 33.4f, 34.6f, 0, 1.2f);
        snowball.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
        snowball.AddComponent<AudioSource>();
        snowball.AddComponent<SnowballBehaviour>().Set("rollSound", new[] { new AudioClip("roll 0", 1), new AudioClip("roll 1", 1) });
        // Narrower than the snowball that rests on it and low enough to jump over with it.
        Button(1, 40.2f, 41, 1.05f);
        PlatformBehaviour moving = Platform("Moving Platform", 46, 49, -1, 0, 2, 0, "MovingPlatform");
        moving.moveSpeed = 2;
        moving.moveDistance = 5;
        moving.button = 1;
        Block("Pit", "Untagged", 46, 54, -9, -8, true).AddComponent<WarpBack>().Set("warpHere", Point("Warp Point", 44.5f, 1));
        Block("Ground Past The Pit", "Ground", 54, 59.5f, -1, 0);
        // The elevator rests flush in a shaft; its button reaches up the shaft, so a rider keeps it pressed.
        Block("Shaft", "Ground", 59.5f, 61.5f, -1.3f, -0.3f);
        ElevatorBehaviour elevator = Block("Elevator", "MovingPlatform", 59.5f, 61.5f, -0.3f, 0).AddComponent<ElevatorBehaviour>();
        elevator.moveSpeed = 2;
        elevator.moveDistance = 4;
        elevator.button = 2;
        Button(2, 58.5f, 62, 5.5f);
        Block("Ground Past The Shaft", "Ground", 61.5f, 70, -1, 0);
    }

    /// <summary>A pressure button's trigger, from under the ground up to top: sunk one unit, it still holds what presses it.</summary>
    static void Button(int platformNum, float left, float right, float top)
    {
        GameObject button = Block("Button " + platformNum, "Untagged", left, right, -0.7f, top, true);
        button.AddComponent<AudioSource>();
        button.AddComponent<ButtonBehaviour>().Set("buttonOn", new AudioClip("button on", 0.2f)).Set("buttonOff", new AudioClip("button off", 0.2f))
            .platformNum = platformNum;
    }

    static Transform Point(string name, float x, float y)
    {
        Transform point = new GameObject(name).transform;
        point.position = new Vector3(x, y, 0);
        return point;
    }

    static void Npc(string name, int character, float x)
    {
        Block(name, "NPC", x - 0.5f, x + 0.5f, 0, 2, true).AddComponent<NPCTalker>().character = character;
    }

    /// <summary>A Ground platform that fades in (shiftBehaviour 0), out (1) or never (2) on its shift.</summary>
    static PlatformBehaviour Platform(string name, float left, float right, float bottom, float top, int shiftBehaviour, int shiftOrder, string tag = "Ground")
    {
        GameObject block = Block(name, tag, left, right, bottom, top);
        block.AddComponent<MeshRenderer>();
        PlatformBehaviour platform = block.AddComponent<PlatformBehaviour>();
        platform.shiftBehaviour = shiftBehaviour;
        platform.shiftOrder = shiftOrder;
        return platform;
    }

    /// <summary>An object with a box collider between the given edges, placed at the box's centre.</summary>
    static GameObject Block(string name, string tag, float left, float right, float bottom, float top, bool trigger = false)
    {
        GameObject block = new GameObject(name) { tag = tag };
        block.transform.position = new Vector3((left + right) / 2, (bottom + top) / 2, 0);
        BoxCollider box = block.AddComponent<BoxCollider>();
        box.size = new Vector3(right - left, top - bottom, 1);
        box.isTrigger = trigger;
        return block;
    }

    static GameObject Child(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = Vector3.zero;
        return child;
    }
}
