/*
 * Drives a rigidbody vehicle from mouse and keyboard or from one of four mobile schemes picked
 * with on-screen toggles. It turns the body toward a target heading with torque and pushes it with
 * a force scaled by speed curves. Each scheme derives a speed figure from the previous position,
 * shows it on a GUIText and feeds it to the curves. Update applies the widget layout of the chosen
 * scheme whenever the change flag is set, and fires bullets while Fire2 is held. The PreBeta and
 * Beta schemes split into a method that reads touches into shared fields and a method that applies
 * them, so they must run in that order.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(CharacterController))]
public class T_Phys : MonoBehaviour
{
    //Prefabs
    public GameObject g_bullet;

    //Settings
    public bool s_preset;
    /// <summary>
    /// s_enviroment is the base for both drag and angular drag, and s_break is the drag used for
    /// braking. s_rotate caps the angular velocity and sets the angular drag near the target
    /// heading.
    /// </summary>
    public float s_enviroment;
    public float s_rotate;
    public float s_break;
    //max force
    public int s_force;
    /// <summary>
    /// Only the PC control reads s_forsage, as the number of seconds a boost lasts; the mobile
    /// schemes use a fixed 3 seconds.
    /// </summary>
    public int s_forsage;
    //graph for switching between the max speed and forsage speed
    public AnimationCurve s_speedGraf = new AnimationCurve(new Keyframe(-90, 1), new Keyframe(0, 1), new Keyframe(90, 0));
    public AnimationCurve s_forsageGraf = new AnimationCurve(new Keyframe(-90, 1), new Keyframe(0, 1), new Keyframe(90, 0));

    //working vars
    Vector3 lastPosition;
    /// <summary>
    /// Set once reversing has begun in the PC control, so the reverse push continues above the
    /// speed of 3 that is otherwise needed to start it.
    /// </summary>
    bool backward;
    //var for for forsage
    float forsage;

    bool shoot;
    bool drive;
    /// <summary>
    /// From dir to touchCount, these fields carry one step's input from MobileControlPreBeta or
    /// MobileControlBeta to the matching MobilePreBeta or MobileBeta.
    /// </summary>
    Vector3 dir; //car center vector forward
    Vector3 right; //car center vector right/pravoe
    Vector3 up; //car center vector top
    float x;
    float y;
    float z;
    float absX;
    float absY;
    float absZ;
    float jx;
    float jy;
    /// <summary>
    /// Last joystick offset. It is kept while no qualifying touch arrives, so the target heading
    /// persists after the finger is lifted.
    /// </summary>
    Vector2 lastRotate;
    Touch touch; //object for touches (touchpad)
    int touchCount;

    //GUI Texts for speed and shooting
    public GUIText gt_speed;
    public GUITexture gb_forsage;

    public GUITexture gb_shoot;
    public GUITexture gb_drive;
    public GUIText gt_drive;
    public GUIText gt_shoot;
    public GUIText gt_forsage;

    public GUIText gt_joystick;
    /// <summary>
    /// Screen-pixel point that PreBeta joystick offsets are measured from; set once in Start.
    /// </summary>
    Vector2 b_center;
    GUITexture gb_joystick;
    public GameObject g_joystick;

    [System.NonSerialized]
    public static bool drilling;

    /// <summary>
    /// OnGUI keeps exactly one of these four scheme flags set.
    /// </summary>
    bool preAlfa = false;
    bool alfa = false;
    bool preBeta = false;
    bool beta = false;

    /// <summary>
    /// Screen size read once in Start; the toggles, the Beta screen centre and the Beta touch band
    /// all use these cached values.
    /// </summary>
    int height;
    int width;

    bool change = false;

    public virtual void Start()
    {
        drilling = true;
        gb_joystick = (GUITexture)g_joystick.GetComponent(typeof(GUITexture));
        Vector2 temp = g_joystick.transform.position;
        // b_center lies halfway between the joystick's x position and the right edge, at half its
        // y. For example, with x 0.2 and y 0.1 it is (0.6 × width, 0.05 × height) in pixels.
        b_center.x = (temp.x + (1 - temp.x) / 2.0f) * Screen.width;
        b_center.y = temp.y / 2.0f * Screen.height;

        //setting the vars to start state
        forsage = 0;
        shoot = false;
        drive = false;
        backward = false;

        gt_speed.guiText.text = "0 m/s";
        // Seeds the previous position so the first speed reading measures from here.
        lastPosition = rigidbody.position;

        //presetting:
        if (s_preset)
        {
            s_enviroment = 1.2f;
            s_rotate = 4.0f;
            s_break = 3.0f;
            s_force = 250;
            s_forsage = 3;
        }

        rigidbody.maxAngularVelocity = s_rotate;
        preAlfa = false;
        alfa = false;
        preBeta = false;
        // Beta is the starting scheme; setting change makes the first Update apply its widget
        // layout.
        beta = true;

        change = true;

        width = Screen.width;
        height = Screen.height;

        //gui hide
        gb_joystick.enabled = false;
        gt_joystick.enabled = false;
        gb_forsage.enabled = false;
        gt_forsage.enabled = false;
        gb_drive.enabled = false;
        gt_drive.enabled = false;
        gb_shoot.enabled = false;
        gt_shoot.enabled = false;

        return;
    }

    public virtual void OnGUI()
    {
        // GUI.Toggle returns the toggle's state, so the active scheme's branch runs on every GUI
        // pass and keeps change set. Clicking another toggle turns it on and clears the rest.
        // Clicking the active toggle off runs no branch, so its flag stays set.
        if (GUI.Toggle(new Rect(width * 0.1f, 0, 100, 30), preAlfa, "PreAlfa"))
        {
            preAlfa = true;
            alfa = false;
            preBeta = false;
            beta = false;
            change = true;
        }
        if (GUI.Toggle(new Rect(width * 0.35f, 0, 100, 30), alfa, "Alfa"))
        {
            preAlfa = false;
            alfa = true;
            preBeta = false;
            beta = false;
            change = true;
        }
        if (GUI.Toggle(new Rect(width * 0.6f, 0, 100, 30), preBeta, "PreBetta"))
        {
            preAlfa = false;
            alfa = false;
            preBeta = true;
            beta = false;
            change = true;
        }
        if (GUI.Toggle(new Rect(width * 0.85f, 0, 100, 30), beta, "Betta"))
        {
            preAlfa = false;
            alfa = false;
            preBeta = false;
            beta = true;
            change = true;
        }
    }

    //Мобильное управление
    //PreAlfa
    public virtual void MobileControlPreAlfa()
    {
        //calc of current speed
        float spd = (rigidbody.position - lastPosition).sqrMagnitude / Time.deltaTime * 100;
        gt_speed.guiText.text = Mathf.Round(spd) + " m/s";
        
        
        //calc of directions
        Vector3 forward = transform.forward;
        Vector3 right = transform.right;
        Vector3 up = transform.up;
        //calc turn by predrot
        Vector3 v = Input.acceleration;
        // 0.2 is added to the tilt's x component before it is used.
        float x = v.x + 0.2f;
        float y = v.y;
        float z = v.z;
        float absX = Mathf.Abs(x);
        float absY = Mathf.Abs(y);
        float absZ = Mathf.Abs(z);
        //calc turn by rotating
        if (absY <= 0.15f)
        {
            rigidbody.angularDrag = s_enviroment * 3;
        }
        else
        {
            if (absY <= 0.7f)
            {
                rigidbody.AddTorque(-y * up * Time.deltaTime * s_force / 4);
                rigidbody.angularDrag = s_enviroment / 3;
            }
            else
            {
				Logger.Info("eooox ");
                rigidbody.AddTorque(-y * up * Time.deltaTime * s_force);
                rigidbody.angularDrag = s_enviroment / 3;
            }
        }

        float acc;

        //control by driving
        if (absX > 0.15f)
        {
            if (forsage <= 0)
            {
                rigidbody.drag = s_enviroment;
                // Evaluating at the signed speed means tilting backward reads the curve at a
                // negative value, where the factor is 1.
                acc = s_speedGraf.Evaluate(Mathf.Sign(x) * spd) * s_force;
            }
            else
                acc = s_forsageGraf.Evaluate(Mathf.Sign(x) * spd) * s_force;
            // Above 0.2 the push is full. Between 0.15 and 0.2 it is scaled by x × 5, which runs
            // from 0.75 to 1.0.
            if (absX > 0.2f)
                rigidbody.AddForce(Mathf.Sign(x) * Time.deltaTime * acc * forward);
            else
                rigidbody.AddForce(x * 5.0f * Time.deltaTime * acc * forward);
        }

        lastPosition = rigidbody.position;
    }

    //Alfa
    public virtual void MobileControlAlfa()
    {
        //calc of speed
        float spd = (rigidbody.position - lastPosition).sqrMagnitude / Time.deltaTime * 100;
        gt_speed.guiText.text = Mathf.Round(spd) + " m/s";

        //calc of directions
        Vector3 forward = transform.forward;
        Vector3 right = transform.right;
        Vector3 up = transform.up;
        //calc turn input
        Vector3 v = Input.acceleration;
        // The tilt axes are swapped here, so (x, y) forms a 2D vector whose direction is the
        // target heading.
        float x = -v.y;
        float y = v.x + 0.2f;
        float z = v.z;
        float absX = Mathf.Abs(x);
        float absY = Mathf.Abs(y);
        float absZ = Mathf.Abs(z);
        //touch part
        Touch touch;
        int count = Input.touchCount;

        //calc of rotation angle
        float angle, curAngle;
        // Vector2.Angle is unsigned, from 0 to 180. Flipping it for negative x gives 0 to 360,
        // comparable with eulerAngles.y; for example (-1, 0) gives 90, which becomes 270. Tilts of
        // 0.1 or less target heading 0.
        if (absX > 0.1f || absY > 0.1f)
            angle = Vector2.Angle(new Vector2(0, 1), new Vector2(x, y));
        else
            angle = 0;
        if (x < 0)
            angle = 360 - angle;
        curAngle = transform.rotation.eulerAngles.y;
        //choosing the most effective rotate direction
        int t;
        // The torque bands are: under 5° of error, a tenth of s_force and heavy angular drag;
        // under 10°, a third; otherwise full. These use integer division, so 250 gives 25 and 83.
        float delta = Mathf.Abs(angle - curAngle);
        if (Mathf.Abs(delta) < 5)
        {
            rigidbody.angularDrag = s_rotate * 4;
            t = s_force / 10;
        }
        else
        {
            if (Mathf.Abs(delta) < 10)
                t = s_force / 3;
            else
                t = s_force;
            rigidbody.angularDrag = s_enviroment / 3;
        }
        // A gap of more than 180° is closed by turning the other way round. With a target of 350
        // and a current heading of 10, delta is 340, so torque about -up lowers the yaw through 0
        // to 350, a 20° turn.
        if (delta <= 180)
            if (angle - curAngle > 0)
                rigidbody.AddTorque(up * Time.deltaTime * t);
            else
                rigidbody.AddTorque(-up * Time.deltaTime * t);
        else
            if (angle - curAngle > 0)
                rigidbody.AddTorque(-up * Time.deltaTime * t);
            else
                rigidbody.AddTorque(up * Time.deltaTime * t);

        //forsage part
        if (forsage > 0)
            forsage -= Time.deltaTime;

        //click on forsage
        if (count != 0)
        {
            touch = Input.GetTouch(0);
            if (gb_forsage.HitTest(touch.position))
                forsage = 3.0f;
        }

        float acc;
        // Tilt above 0.2 drives forward. Below 0.1 on both axes applies brake drag. In between,
        // environment drag applies with no push.
        if (absX > 0.2f || absY > 0.2f)
        {
            rigidbody.drag = s_enviroment;
            if (forsage <= 0)
                acc = s_speedGraf.Evaluate(spd) * s_force;
            else
                acc = s_forsageGraf.Evaluate(spd) * s_force;
            rigidbody.AddForce(Time.deltaTime * acc * forward);
        }
        else
        {
            if (absX < 0.1f && absY < 0.1f)
                rigidbody.drag = s_break;
            else
                rigidbody.drag = s_enviroment;
        }
        lastPosition = rigidbody.position;
    }

    //PreBeta
    public virtual void MobileControlPreBeta()
    {
        //calc of directions
        dir = transform.forward;
        right = transform.right;
        up = transform.up;
        //calc of input
        Vector3 v = Input.acceleration;
        x = -v.y;
        y = v.x + 0.2f;
        z = v.z;
        absX = Mathf.Abs(x);
        absY = Mathf.Abs(y);
        absZ = Mathf.Abs(z);

        //touch part
        touchCount = Input.touchCount;
        if (touchCount != 0)
        {
            // Starts from the last offset, so touches that miss the joystick keep the current
            // heading.
            jx = lastRotate.x;
            jy = lastRotate.y;

            //cycle for each touch
            for (int i = 0; i < touchCount; i++)
            {
                touch = Input.GetTouch(i);

                //click on forsage
                if (forsage <= 0 && gb_forsage.HitTest(touch.position))
                {
                    forsage = 3.0f;
                }
                else
                    //joystick click
                    if (gb_joystick.HitTest(touch.position))
                    {
                        // The offset is in pixels from b_center. MobilePreBeta uses only its
                        // direction, apart from the 0.1 dead zone.
                        jx = touch.position.x - b_center.x;
                        jy = touch.position.y - b_center.y;
                        lastRotate.x = jx;
                        lastRotate.y = jy;
                    }
            }
        }
        else
        {
            jx = lastRotate.x;
            jy = lastRotate.y;
        }
    }

    public virtual void MobilePreBeta()
    {
        //calc of speed
        float spd = (rigidbody.position - lastPosition).sqrMagnitude / Time.deltaTime * 100;
        gt_speed.guiText.text = Mathf.Round(spd) + " m/s";

        //calc of rotation angle
        float angle, curAngle;
        // Reads the offset stored by MobileControlPreBeta; a near-zero offset targets heading 0.
        if (Mathf.Abs(jx) > 0.1f || Mathf.Abs(jy) > 0.1f)
            angle = Vector2.Angle(new Vector2(0, 1), new Vector2(jx, jy));
        else
            angle = 0;
        if (jx < 0)
            angle = 360 - angle;
        curAngle = transform.rotation.eulerAngles.y;
        //choosing the most effective rotate direction
        int t;
        float delta = Mathf.Abs(angle - curAngle);
        if (Mathf.Abs(delta) < 5)
        {
            rigidbody.angularDrag = s_rotate * 4;
            t = s_force / 10;
        }
        else
        {
            if (Mathf.Abs(delta) < 10)
                t = s_force / 3;
            else
                t = s_force;
            rigidbody.angularDrag = s_enviroment / 3;
        }
        if (delta <= 180)
            if (angle - curAngle > 0)
                rigidbody.AddTorque(up * Time.deltaTime * t);
            else
                rigidbody.AddTorque(-up * Time.deltaTime * t);
        else
            if (angle - curAngle > 0)
                rigidbody.AddTorque(-up * Time.deltaTime * t);
            else
                rigidbody.AddTorque(up * Time.deltaTime * t);

        //forsage count
        if (forsage > 0)
            forsage -= Time.deltaTime;

        //driving
        float acc;
        // Driving follows the tilt in absY and y from MobileControlPreBeta, so tilt sets both
        // whether to push and, by its sign, the direction.
        if (absY > 0.2f)
        {
            rigidbody.drag = s_enviroment;

            if (forsage <= 0)
                acc = s_speedGraf.Evaluate(spd) * s_force;
            else
                acc = s_forsageGraf.Evaluate(spd) * s_force;
            rigidbody.AddForce(Mathf.Sign(y) * Time.deltaTime * acc * dir);
        }
        else
        {
            if (absY < 0.1f)
                rigidbody.drag = s_break;
            else
                rigidbody.drag = s_enviroment;
        }
        lastPosition = rigidbody.position;
    }

    //Beta
    public virtual void MobileControlBeta()
    {
        Vector2 screenCenter;
        //calc of directions
        dir = transform.forward;
        right = transform.right;
        up = transform.up;
        // Integer division halves the cached size, so an odd width loses half a pixel.
        screenCenter.x = width / 2;
        screenCenter.y = height / 2;
        //calc of input
        Vector3 v = Input.acceleration;
        x = -v.y;
        y = v.x + 0.2f;
        z = v.z;
        absX = Mathf.Abs(x);
        absY = Mathf.Abs(y);
        absZ = Mathf.Abs(z);

        // These start false on every step, so drive and shoot stay true only during steps in which
        // a touch is on their button.
        bool driveTouched = false;
        bool shootTouched = false;
        //touch part
        touchCount = Input.touchCount;
        if (touchCount != 0)
        {
            jx = lastRotate.x;
            jy = lastRotate.y;
            int X, Y;
            X = 0;
            Y = 0;

            //cycle for each touch
            for (int i = 0; i < touchCount; i++)
            {
                touch = Input.GetTouch(i);
                X = (int)touch.position.x;
                Y = (int)touch.position.y;

                //click on forsage
                if (forsage <= 0 && gb_forsage.HitTest(touch.position))
                {
                    forsage = 3.0f;
                }
                else
                    //shoot click
                    if (gb_shoot.HitTest(touch.position))
                    {
                        shootTouched = true;
                    }
                    else
                        //drive click
                        if (gb_drive.HitTest(touch.position))
                        {
                            driveTouched = true;
                        }
                        else
                        {
                            // Touches on no button steer only in the middle band of the screen
                            // width. With a width of 1000, a touch at X 100 gives 0.1 and is
                            // ignored, while X 500 steers, measured from the screen centre.
                            float tempX = X;
                            float tempW = width;
                            float reX = tempX / tempW;
                            if (reX > 0.15f && reX < 0.85f)
                            {
                                jx = X - screenCenter.x;
                                jy = Y - screenCenter.y;
                                lastRotate.x = jx;
                                lastRotate.y = jy;
                            }
                        }
            }
        }
        else
        {
            jx = lastRotate.x;
            jy = lastRotate.y;
        }

        drive = driveTouched;
        shoot = shootTouched;
    }

    public virtual void MobileBeta()
    {
        //calc of speed
        float spd = (rigidbody.position - lastPosition).sqrMagnitude / Time.deltaTime * 100;
        gt_speed.guiText.text = Mathf.Round(spd) + " m/s";

        //calc of rotation angle
        float angle, curAngle;
        if (Mathf.Abs(jx) > 0.1f || Mathf.Abs(jy) > 0.1f)
            angle = Vector2.Angle(new Vector2(0, 1), new Vector2(jx, jy));
        else
            angle = 0;
        if (jx < 0)
            angle = 360 - angle;
        curAngle = transform.rotation.eulerAngles.y;
        //choosing the most effective rotate direction
        int t;
        float delta = Mathf.Abs(angle - curAngle);
        // Unlike the other schemes, errors near 360 also count as close. A target of 1 against a
        // heading of 359 gives a delta of 358 but is 2° apart.
        if (Mathf.Abs(delta) < 5 || Mathf.Abs(delta) > 355)
        {
            rigidbody.angularDrag = s_rotate * 4;
            t = s_force / 10;
        }
        else
        {
            if (Mathf.Abs(delta) < 10 || Mathf.Abs(delta) > 350)
                t = s_force / 3;
            else
                t = s_force;
            rigidbody.angularDrag = s_enviroment / 3;
        }
        if (delta <= 180)
            if (angle - curAngle > 0)
                rigidbody.AddTorque(up * Time.deltaTime * t);
            else
                rigidbody.AddTorque(-up * Time.deltaTime * t);
        else
            if (angle - curAngle > 0)
                rigidbody.AddTorque(-up * Time.deltaTime * t);
            else
                rigidbody.AddTorque(up * Time.deltaTime * t);

        //forsage count
        if (forsage > 0)
            forsage -= Time.deltaTime;

        //driving
        float acc;
        if (drive == true)
        {
            rigidbody.drag = s_enviroment;

            if (forsage <= 0)
                acc = s_speedGraf.Evaluate(spd) * s_force;
            else
                acc = s_forsageGraf.Evaluate(spd) * s_force;
            // The drive button decides whether to push, but the sign of the tilt y decides whether
            // the push goes forward or back.
            rigidbody.AddForce(Mathf.Sign(y) * Time.deltaTime * acc * dir);
        }
        else
        {
            // Without the drive button, brake drag applies above a speed of 10 and environment
            // drag below it.
            if (spd > 10)
                rigidbody.drag = s_break;
            else
                rigidbody.drag = s_enviroment;
        }
        lastPosition = rigidbody.position;
    }
    //пуск ракеты
    public virtual void LaunchProjectile()
    {
        return;
    }

    public virtual void ControlForPC()
    {
        //Определяем направление взгляда
        Vector3 forward = transform.forward;
        Vector3 right = transform.right;
        Vector3 up = transform.up;

        //Вычисляем текущую скорость
        float spd = (transform.position - lastPosition).sqrMagnitude / Time.deltaTime * 100;
        //отображаем на табло
        gt_speed.guiText.text = Mathf.Round(spd) + " m/s";

        //управление повоторотом глаз машинки
        //определяем в какое направление нам нужно повернуть
        float x = Input.mousePosition.x - Screen.width / 2;
        float y = Input.mousePosition.y - Screen.height / 2;
        float angle = Vector2.Angle(new Vector2(0, 1), new Vector2(x, y));
        if (x < 0)
            angle = 360 - angle;
        //высчитываем в какую сторону быстрее повернуть
        int t;
        float ang = transform.rotation.eulerAngles.y;
        float delta = Mathf.Abs(angle - ang);
        if (Mathf.Abs(delta) < 5)
        {
            rigidbody.angularDrag = s_rotate * 2;
            t = s_force / 10;
        }
        else
        {
            if (Mathf.Abs(delta) < 10)
                t = s_force / 3;
            else
                t = s_force;
            rigidbody.angularDrag = s_enviroment / 3;
        }
        if (delta <= 180)
            if (angle - ang > 0)
                rigidbody.AddTorque(up * Time.deltaTime * t);
            else
                rigidbody.AddTorque(-up * Time.deltaTime * t);
        else
            if (angle - ang > 0)
                rigidbody.AddTorque(-up * Time.deltaTime * t);
            else
                rigidbody.AddTorque(up * Time.deltaTime * t);
        float acc;
        // Pressing right Ctrl loads s_forsage seconds of boost. Right Shift sets the shared
        // drilling flag only while it is held.
        if (Input.GetKeyDown(KeyCode.RightControl))
            forsage = s_forsage;
        if (Input.GetKey(KeyCode.RightShift))
            drilling = true;
        else
            drilling = false;
        if (forsage > 0)
            forsage -= Time.deltaTime;

        if (Input.GetAxis("Vertical") < 0)
        {
            // Reversing starts only from a speed below 3 or once already reversing. Otherwise the
            // back key brakes with raised drag and angular drag.
            if (backward || spd < 3)
            {
                if (forsage <= 0)
                    acc = s_speedGraf.Evaluate(-spd) * s_force;
                else
                    acc = s_forsageGraf.Evaluate(-spd) * s_force;
                backward = true;
                rigidbody.drag = s_enviroment;
                rigidbody.AddForce(-Time.deltaTime * acc * forward);
            }
            else
            {
                rigidbody.drag = s_break;
                rigidbody.angularDrag = s_break * 2;
            }
        }
        else
            rigidbody.drag = s_enviroment;

        // While drilling above a speed of 50, forward and strafe forces are skipped and backward
        // is not cleared. lastPosition is still updated so the next speed reading stays per-step.
        if (drilling && spd > 50)
        {
            lastPosition = rigidbody.position;
        }
        else
        {
            if (Input.GetAxis("Vertical") > 0)
            {
                backward = false;
                if (forsage <= 0)
                    acc = s_speedGraf.Evaluate(spd) * s_force;
                else
                    acc = s_forsageGraf.Evaluate(spd) * s_force;

                rigidbody.AddForce(Time.deltaTime * acc * forward);
            }
            // Horizontal input strafes along the body's right axis with the same curve-scaled
            // force as forward driving.
            if (Input.GetAxis("Horizontal") > 0)
            {
                if (forsage <= 0)
                    acc = s_speedGraf.Evaluate(spd) * s_force;
                else
                    acc = s_forsageGraf.Evaluate(spd) * s_force;
                rigidbody.AddForce(Time.deltaTime * acc * right);
            }
            if (Input.GetAxis("Horizontal") < 0)
            {
                if (forsage <= 0)
                    acc = s_speedGraf.Evaluate(spd) * s_force;
                else
                    acc = s_forsageGraf.Evaluate(spd) * s_force;
                rigidbody.AddForce(-Time.deltaTime * acc * right);
            }
            lastPosition = rigidbody.position;
        }
        return;
    }

    //change of control method
    public virtual void ChangingControl()
    {
        // Shows or hides touch widgets for the active scheme: Alfa shows forsage, PreAlfa none,
        // PreBeta joystick and forsage, Beta forsage and drive. The shoot widgets are left as
        // Start set them.
        if (alfa)
        {
            //gui hide
            gb_joystick.enabled = false;
            gt_joystick.enabled = false;
            gb_forsage.enabled = true;
            gt_forsage.enabled = true;
            gb_drive.enabled = false;
            gt_drive.enabled = false;
        }
        else
            if (preAlfa)
            {
                //gui hide
                gb_joystick.enabled = false;
                gt_joystick.enabled = false;
                gb_forsage.enabled = false;
                gt_forsage.enabled = false;
                gb_drive.enabled = false;
                gt_drive.enabled = false;
            }
            else
                if (preBeta)
                {
                    //gui hide
                    gb_joystick.enabled = true;
                    gt_joystick.enabled = true;
                    gb_forsage.enabled = true;
                    gt_forsage.enabled = true;
                    gb_drive.enabled = false;
                    gt_drive.enabled = false;
                }
                else
                    if (beta)
                    {
                        //gui hide
                        gb_joystick.enabled = false;
                        gt_joystick.enabled = false;
                        gb_forsage.enabled = true;
                        gt_forsage.enabled = true;
                        gb_drive.enabled = true;
                        gt_drive.enabled = true;
                    }
        // Cleared so Update skips this until OnGUI sets the flag again.
        change = false;
    }

    // Управление
    public virtual void FixedUpdate()
    {
        // The PC control drives from mouse and keys; while the device reports touches or tilt, the
        // scheme chosen in OnGUI drives instead, its control method first. Time.deltaTime inside
        // them therefore equals the fixed step.
        if (Input.touchCount == 0 && Input.acceleration == Vector3.zero)
            ControlForPC();
        else if (preAlfa)
            MobileControlPreAlfa();
        else if (alfa)
            MobileControlAlfa();
        else if (preBeta)
        {
            MobileControlPreBeta();
            MobilePreBeta();
        }
        else if (beta)
        {
            MobileControlBeta();
            MobileBeta();
        }
    }

    public virtual void Fire()
    {
        Rigidbody bulletInstance;
        // Instantiating the prefab's Rigidbody clones the whole object and returns the clone's
        // Rigidbody.
        bulletInstance = (Rigidbody)Instantiate(g_bullet.rigidbody, transform.position, transform.rotation);
        // Keeps the bullet from colliding with the collider on the vehicle's root object as it
        // spawns.
        Physics.IgnoreCollision(bulletInstance.collider, transform.root.collider);

        // Launches the bullet at 50 units per second along the vehicle's local forward.
        bulletInstance.velocity = transform.TransformDirection(new Vector3(0, 0, 50));
    }

    // Update is called once per frame
    public virtual void Update()
    {
        if (change)
            ChangingControl();

        if (Input.GetButtonDown("Fire2"))
        {
            // Fires at once, then every 0.1 s, until the button is released.
            InvokeRepeating("Fire", 0.0f, 0.1f);
        }

        if (Input.GetButtonUp("Fire2"))
        {
            // CancelInvoke with no arguments cancels every pending invoke on this behaviour, not
            // only Fire.
            CancelInvoke();
        }
    }

    public virtual void Main()
    {
        return;
    }
}
