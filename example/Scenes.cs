// The scenes' objects, set up as Unity would load them from the scene files (which are not written):
// names that the scripts look up, children, box colliders, tags, positions and inspector values.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void Menu()
    {
        var menu = Obj("menu").AddComponent<menuHost>();
        menu.transitionScript = Fade(0);
        menu.transitionScript.transitionSpeed = 0.5f;
        menu.pressSpace = Obj("press space").AddComponent<TMP_Text>();
        menu.pressSpace.text = "press space";
        var blink = Obj("blink").AddComponent<blinkingText>();
        blink.textToBlink = menu.pressSpace.gameObject;
        blink.delay = 0.5f;
        Wire();
    }

    public static void Outside()
    {
        var perm = Player(out var camera);
        var player = perm.gameObject;
        var aim = player.AddComponent<crosshair>();
        aim.playerCamera = camera;
        aim.crosshairColor = new Color32(255, 255, 255, 0);
        var press = player.AddComponent<ButtonPress>();
        press.PlayerCamera = camera;
        press.RayCastDistance = 8;
        Box(Obj("elevator button", -6, 1.5f, 2), 0.2f, 0.2f, 0.2f).tag = "button";
        var fade = Fade(1);
        var dialogue = Obj("dialogue").AddComponent<dialogueHost>();
        dialogue.charDelay = 0.03f;

        var bus = Obj("bus", 20, 1, 0);
        bus.AddComponent<MeshRenderer>();
        var scene = Obj("sceneManager").AddComponent<sceneManager>();
        scene.busAnim = bus.AddComponent<Animator>();
        scene.busAnim.state = "idle waiting";
        scene.busAnim.AddTransition("idle waiting", "drive to work", "idle arrived", 8);
        scene.busAnim.AddTransition("idle arrived", "drive away", "idle waiting", 6);
        scene.tires = Enumerable.Range(1, 4).Select(i => Obj("tire" + i, i, 0, 0, bus)).ToArray();
        foreach (var tire in scene.tires) tire.AddComponent<MeshRenderer>();
        scene.tireSpeedMoving = 360;
        scene.player = player;
        scene.spawnpos2 = Obj("spawnpos2", 0, 1, -8);
        scene.permScript = perm;
        scene.transitionScript = fade;
        scene.dialogue = dialogue;
        scene.playerCamera = camera;
        scene.introCamera = Obj("intro camera", 20, 3, -5).AddComponent<Camera>();
        scene.introCamera.enabled = false;

        var host = Obj("characterHost").AddComponent<characterHost>();
        scene.character = host;
        host.character = Obj("character", 6, 1, 6);
        host.pos_sitting = Obj("pos_sitting", 6, 1, 5).transform;
        host.player = player;
        host.dialogue = dialogue;
        host.transitionScript = fade;
        host.credits = Obj("credits").AddComponent<credits>();
        host.credits.transitionScript = fade;
        host.credits.speed = 40;
        host.credits.creditsParent = Obj("creditsParent");
        host.credits.ending1 = host.ending1 = Hidden("ending1");
        host.credits.ending2 = host.ending2 = Hidden("ending2");

        var machine = Box(Obj("coffee machine", 0, 1, 2.5f), 1, 2, 1);
        var coffee = machine.AddComponent<coffeeMachine>();
        coffee.machine = machine;
        coffee.cup = Obj("cup", 0.9f, 1.2f, 1.8f);
        Obj("coffee", 0, 0, 0, coffee.cup);
        coffee.cup_rb = coffee.cup.AddComponent<Rigidbody>();
        coffee.cup_rb.isKinematic = true;
        coffee.trig_cup = Box(Obj("trig_cup", 0.9f, 1.2f, 1.8f), 0.4f, 0.4f, 0.4f);
        coffee.button1 = Hidden("button1");
        coffee.button1.AddComponent<Button>().onClick = coffee.Yes;
        coffee.button2 = Hidden("button2");
        coffee.button2.AddComponent<Button>().onClick = coffee.No;
        coffee.playerpos_aftedrink = Obj("playerpos_aftedrink", 3, 1, 1).transform;
        coffee.player = player;
        coffee.permScript = perm;
        coffee.character = host;
        coffee.dialogue = dialogue;

        var paper = Box(Obj("document parent", -1.5f, 1, 1.5f), 0.6f, 0.2f, 0.6f);
        Obj("paper", 0, 0, 0, paper);
        var reading = paper.AddComponent<document>();
        reading.obj_document = paper;
        reading.permScript = perm;

        coffee.elevator = Obj("elevator doors").AddComponent<elevatordoors>();
        var lift = coffee.latches = Obj("elevator").AddComponent<vehicle>();
        lift.elevator = coffee.elevator;
        lift.player = player;
        lift.transitionScript = fade;
        lift.detector = Obj("detector", -8, 1, 0);
        lift.playerPreventer = Box(Hidden("playerPreventer"), 0.2f, 3, 3);
        lift.playerPreventer.transform.position = new Vector3(-6, 1.5f, 0);
        lift.mainElevatorParent = Obj("main elevator", -8, 0, 0);
        lift.subvehicle = Obj("subvehicle", 0, 0, 0, lift.mainElevatorParent);
        lift.exteriorDoorParts = new[] { Obj("door left", -6, 1, -1), Obj("door right", -6, 1, 1) };
        foreach (var part in lift.exteriorDoorParts) part.AddComponent<MeshRenderer>();
        Box(Obj("trig_open latches", -4, 1.7f, 3), 1, 1, 1);

        var watch = Obj("cctv").AddComponent<cctv>();
        watch.looker = Obj("looker", 5, 3, -5);
        watch.player = player;
        var man = Obj("man").AddComponent<manvisuals>();
        man.delay = 1;
        man.phase2 = Obj("phase2").AddComponent<MeshRenderer>();
        man.phase2.enabled = false;

        var trigger = Box(Obj("wave trigger", 10, -1, 40), 1, 1, 1);
        trigger.GetComponent<BoxCollider>().isTrigger = true;
        trigger.AddComponent<MeshRenderer>();
        var waves = trigger.AddComponent<waveHost>();
        waves.velocity = 2;
        waves.sea = Obj("sea", 0, -1, 40);
        Box(Obj("wave", 0, 0, 0, waves.sea), 1, 1, 1).layer = 7;
        Wire();
    }

    public static void Inside()
    {
        var perm = Player(out var camera);
        var fade = Fade(0);
        var pc = Obj("pcManager").AddComponent<pcManager>();
        pc.player = perm.gameObject;
        pc.permissionScript = perm;
        pc.transitionScript = fade;
        pc.playerCamera = camera;
        pc.pc = Box(Obj("pc", 0, 1.5f, 1.5f), 1, 1, 0.2f);
        pc.pc.tag = "interactable";
        pc.monitorCamera = Obj("monitor camera", 0, 1.5f, 1.2f).AddComponent<Camera>();
        pc.questions_parent = Hidden("questions_parent");
        pc.questions = Enumerable.Range(0, 10).Select(i => Obj("question " + i, 0, 0, 0, pc.questions_parent)).ToArray();
        foreach (var question in pc.questions)
            foreach (string part in new[] { "question", "context", "answers" })
                Obj($"{question.name} {part}", 0, 0, 0, question).SetActive(false);
        pc.viewfinder = Hidden("viewfinder");
        pc.viewfinder.AddComponent<TMP_Text>().text = ">";
        pc.valueTrue = 5500000;
        pc.end_chairnormal = Obj("end_chairnormal");

        var exit = Obj("vehicleInside").AddComponent<vehicleInside>();
        pc.vehicleScript = exit;
        exit.end_vehiclesubparent = pc.end_vehiclesubparent = Obj("exit elevator", 0, 0, 8);
        exit.mainvehicle = Obj("mainvehicle", 0, 0, 0, exit.end_vehiclesubparent);
        exit.detector = Obj("detector", 0, 1, 0, exit.mainvehicle);
        exit.player = perm.gameObject;
        exit.transitionScript = fade;
        exit.vehicleSpeed = 2;

        var dream = Obj("hallucination").AddComponent<hallucinationHost>();
        dream.pc = pc;
        dream.permissionScript = perm;
        dream.delayBeforeNext = 0.5f;
        dream.images = Enumerable.Range(1, 3).Select(i => new Texture { name = "image" + i }).ToArray();
        Wire();
    }

    /// <summary>The player: controller, footsteps, permissions and MouseLook on its "Main Camera" child.</summary>
    static permissions Player(out Camera camera)
    {
        var player = Obj("player", 0, 1, 0);
        var controller = player.AddComponent<CharacterController>();
        controller.size = new Vector3(1, 2, 1);
        var look = Obj("Main Camera", 0, 0.7f, 0, player);
        camera = look.AddComponent<Camera>();
        var perm = player.AddComponent<permissions>();
        perm.playerController = controller;
        perm.footstepScript = player.AddComponent<footstep>();
        perm.footstepScript.playerController = controller;
        perm.footstepScript.stepDelay = 0.5f;
        perm.mouseLookScript = look.AddComponent<MouseLook>();
        perm.mouseLookScript.playerBody = player.transform;
        return perm;
    }

    static transition Fade(float alpha)
    {
        var fade = Obj("transition").AddComponent<transition>();
        fade.color = new Color(0, 0, 0, alpha);
        fade.transitionSpeed = 1;
        fade.transitionSpeed_white = 0.3f;
        return fade;
    }

    static GameObject Obj(string name, float x = 0, float y = 0, float z = 0, GameObject parent = null)
    {
        var obj = new GameObject(name);
        obj.transform.parent = parent?.transform;
        obj.transform.localPosition = new Vector3(x, y, z);
        return obj;
    }

    static GameObject Hidden(string name)
    {
        var obj = new GameObject(name);
        obj.SetActive(false);
        return obj;
    }

    static GameObject Box(GameObject obj, float x, float y, float z)
    {
        obj.AddComponent<BoxCollider>().size = new Vector3(x, y, z);
        return obj;
    }

    /// <summary>
    /// The inspector's wiring for what the builder left unset: strings are "", and each object,
    /// engine component or sound gets a fresh one named after the field; an object is hidden, as the
    /// panels and props are that the scripts show later.
    /// </summary>
    static void Wire()
    {
        foreach (var script in Engine.objects.ToList().SelectMany(o => o.components).OfType<MonoBehaviour>())
            foreach (var field in script.GetType().GetFields())
            {
                var type = field.FieldType;
                if (field.GetValue(script) != null) continue;
                object value = type == typeof(string) ? ""
                    : type == typeof(GameObject) ? Hidden(field.Name)
                    : type == typeof(AudioClip) ? new AudioClip { name = field.Name }
                    : typeof(Component).IsAssignableFrom(type) && !typeof(MonoBehaviour).IsAssignableFrom(type) ? new GameObject(field.Name).AddComponent(type)
                    : null;
                field.SetValue(script, value);
            }
    }
}
