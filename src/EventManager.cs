/*
 * Runs a Unity scene that simulates hyperspheres moving inside a tesseract, taking six settings
 * from text fields and turning them into spawned balls and a moving camera. CheckForStart
 * validates the settings and shows the instructions panel, and Begin sets stepSize, hides the
 * settings, moves the camera and spawns every ball on a four-dimensional grid. Once started is
 * true, each Update tests every pair of balls for contact, then either colours balls by their w
 * coordinate or fades them by distance from the chosen w slice. Camera keys and eight editable
 * fields move, rotate and snap the camera, shift the w slice, or swap the w axis with x, y or z.
 * The started, onError and paused flags decide which of these paths each frame takes.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine.Events;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EventManager : MonoBehaviour
{
    /// <summary>
    /// Set true only by Begin; it switches Update from setup handling to the running simulation and
    /// decides which scene Escape loads.
    /// </summary>
    public bool started;
    /// <summary>
    /// True while the error panel is shown; CheckForStart will not show the instructions while it
    /// is set.
    /// </summary>
    public bool onError;
    /// <summary>
    /// Chooses whether the P key calls Pause or UnPause, so it must stay in step with the pause and
    /// play buttons.
    /// </summary>
    public bool paused;

    public float tesseractSideLength;
    public int ballCount;
    public float ballRadius;
    public float speed;
    public float accel;
    public float jerk;
    /// <summary>
    /// The w slice viewed in transparency mode; the keys and the w field keep it within plus or
    /// minus (tesseractSideLength / 2 + stepSize).
    /// </summary>
    public float wAxisLoc;
    /// <summary>
    /// True shows every ball coloured by its w value; false fades balls by distance from wAxisLoc.
    /// </summary>
    public bool allViewing;
    /// <summary>
    /// Zero until Begin sets it to Mathf.Ceil(tesseractSideLength / 10), so with side length in (0,
    /// 1000] it lies between 1 and 100 while the simulation runs.
    /// </summary>
    public float stepSize;

    public GameObject tesseract;
    /// <summary>
    /// Template that InstantiateAllBalls configures and clones for every ball.
    /// </summary>
    public GameObject singularHyperBall;
    /// <summary>
    /// Null before Begin; afterwards it holds exactly ballCount clones, and Pause, UnPause and
    /// swapDimensions loop over it.
    /// </summary>
    public GameObject[] hyperBalls;

    public GameObject cam;

    public GameObject settings;
    public GameObject errorImage;
    public GameObject instructions;
    public GameObject beginCollection;
    public GameObject signButtons;
    public GameObject eyeOn;
    public GameObject eyeOff;
    public GameObject pauseButton;
    public GameObject playButton;
    /// <summary>
    /// Degrees per rotation key press, and the grid that rotations snap to in
    /// UpdateCameraPositionDisplays.
    /// </summary>
    private float rotStep=7.5f;

    /// <summary>
    /// Three size-comparison objects; deactivateObjects keeps at most one of them active at a time.
    /// </summary>
    public GameObject[] itemsForComp= new GameObject[3];

    /// <summary>
    /// Field order is side length, ball count, radius, speed, acceleration, jerk, matching the
    /// listeners in Start and the writes in Default.
    /// </summary>
    public TMP_InputField[] inputs = new TMP_InputField[6];
    /// <summary>
    /// Fields 0 to 3 show camera x, y, z and wAxisLoc, fields 4 to 6 show the camera Euler angles,
    /// and field 7 takes the letter of an axis to swap with w.
    /// </summary>
    public TMP_InputField[] repPositions = new TMP_InputField[8];
    /// <summary>
    /// One flag per repPositions field, true from select until end of edit; it stops the per-frame
    /// refresh from overwriting text being typed.
    /// </summary>
    private bool[] isEditingPosition = new bool[8];

    void Start()
    {
        // Resetting the flags here puts the scene back in setup mode after a scene reload.
        onError=false;
        started=false;
        paused=false;
        
        // deactive and set utility text boxes
        settings.SetActive(true);
        // Only the settings panel, eye-on icon and pause button start visible.
        errorImage.SetActive(false);
        instructions.SetActive(false);
        beginCollection.SetActive(false);
        signButtons.SetActive(false);
        eyeOn.SetActive(true);
        eyeOff.SetActive(false);
        pauseButton.SetActive(true);
        playButton.SetActive(false);

        // set initial conditions
        Default();
        // Default runs before these lines and before the listeners are attached, so the texts it
        // writes are not routed through the Update handlers.
        wAxisLoc = 0;
        allViewing = true;

        // initial camera position: 
        cam.transform.position = new Vector3(-13, 1, -13);
        // This pose is written after Default, which already read the camera position when it
        // called UpdateTesseractScale.
        cam.transform.rotation = Quaternion.Euler(0, 30f, 0);

        // initialize position and other inputs
        inputs[0].onEndEdit.AddListener(UpdateSideLength);
        inputs[1].onEndEdit.AddListener(UpdateBallCount);
        inputs[2].onEndEdit.AddListener(UpdateRadius);
        inputs[3].onEndEdit.AddListener(UpdateSpeed);
        inputs[4].onEndEdit.AddListener(UpdateAccel);
        inputs[5].onEndEdit.AddListener(UpdateJerk);

        // The handler reads the field's text instead of the callback argument, then clears the
        // editing flag so the next frame redisplays the snapped value, whether or not the input
        // was accepted.
        repPositions[0].onEndEdit.AddListener(a => {
            UpdateXCam(repPositions[0].text);
            isEditingPosition[0] = false;
        });
        // Selecting the field blocks keyboard camera control, so letters typed here, such as W or
        // C, do not also move the camera or swap the view.
        repPositions[0].onSelect.AddListener(a => isEditingPosition[0] = true);

        repPositions[1].onEndEdit.AddListener(a => {
            UpdateYCam(repPositions[1].text);
            isEditingPosition[1] = false;
        });
        repPositions[1].onSelect.AddListener(a => isEditingPosition[1] = true);

        repPositions[2].onEndEdit.AddListener(a => {
            UpdateZCam(repPositions[2].text);
            isEditingPosition[2] = false;
        });
        repPositions[2].onSelect.AddListener(a => isEditingPosition[2] = true);

        repPositions[3].onEndEdit.AddListener(a => {
            UpdateWCam(repPositions[3].text);
            isEditingPosition[3] = false;
        });
        repPositions[3].onSelect.AddListener(a => isEditingPosition[3] = true);

        repPositions[4].onEndEdit.AddListener(a => {
            UpdateXCamRot(repPositions[4].text);
            isEditingPosition[4] = false;
        });
        repPositions[4].onSelect.AddListener(a => isEditingPosition[4] = true);

        repPositions[5].onEndEdit.AddListener(a => {
            UpdateYCamRot(repPositions[5].text);
            isEditingPosition[5] = false;
        });
        repPositions[5].onSelect.AddListener(a => isEditingPosition[5] = true);

        repPositions[6].onEndEdit.AddListener(a => {
            UpdateZCamRot(repPositions[6].text);
            isEditingPosition[6] = false;
        });
        repPositions[6].onSelect.AddListener(a => isEditingPosition[6] = true);

        repPositions[7].onEndEdit.AddListener(a => {
            UpdateWCamRot(repPositions[7].text);
            isEditingPosition[7] = false;
        });
        repPositions[7].onSelect.AddListener(a => isEditingPosition[7] = true);
    }

    // Update is called once per frame
    void Update ()
    {
        // Escape reloads a scene in both modes; an open error panel is closed first, though the
        // reload replaces the scene anyway.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (onError)
            {
                CloseError();
            }
            // Load the "Main" scene
            if(started){
                SceneManager.LoadScene("Main");
                // Returning skips the rest of this frame's simulation work, because the scene is
                // being replaced.
                return;
            }
            // Load the "SampleScene"
            else{
                SceneManager.LoadScene("SampleScene");
            }
        }
        // if started run the tesseract
        if (started)
        {
            // Camera keys are ignored while any of the eight fields is being edited.
            if (!isEditingPosition[0] && !isEditingPosition[1] && !isEditingPosition[2] && !isEditingPosition[3] 
            && !isEditingPosition[4] && !isEditingPosition[5] && !isEditingPosition[6] && !isEditingPosition[7])
            {
                HandleCameraInputs();
            }

            // Update the input field displays with current values
            UpdateCameraPositionDisplays();
            // Check each pair of balls for collisions
            for (int i = 0; i < ballCount; i++)
            {
                for (int j = i + 1; j < ballCount; j++)
                {
                    if (hyperBalls[i].GetComponent<HyperBall>().CollideWithOtherBall(hyperBalls[j].GetComponent<HyperBall>()))
                    {
                        // Apply the bounce reflect if collision is detected
                        hyperBalls[i].GetComponent<HyperBall>().BounceReflect(hyperBalls[j].GetComponent<HyperBall>().fourDPosition);
                        hyperBalls[j].GetComponent<HyperBall>().BounceReflect(hyperBalls[i].GetComponent<HyperBall>().fourDPosition);
                    }
                }
            }
            
            if(allViewing){
                UpdateBallColors();
            }
            else{
                UpdateTransparency();
            }
        }
        else // ensure updated
        {
            // Before starting, any key press closes the error panel; after starting only Escape
            // closes it, and Escape also reloads the scene.
            if (onError)
            {
                if (Input.anyKeyDown)
                {
                    CloseError();
                }
            }
        }
    }

    /// <summary>
    /// Restores the six settings and writes them back to the fields; the scale update comes first
    /// so the tesseract and camera begin animating to the default 10-unit size.
    /// </summary>
    public void Default()
    {
        tesseractSideLength = 10;
        UpdateTesseractScale();
        ballCount = 20;
        ballRadius = 0.25f;
        speed = 1.0f;
        accel = 0.05f;
        jerk = 0.0f;
        inputs[0].text = tesseractSideLength.ToString();
        inputs[1].text = ballCount.ToString();
        inputs[2].text = ballRadius.ToString();
        inputs[3].text = speed.ToString();
        inputs[4].text = accel.ToString();
        inputs[5].text = jerk.ToString();
    }

    /// <summary>
    /// Moves in world space by one stepSize along the given camera axis, so each arrow or W/S press
    /// moves exactly one snapped grid step.
    /// </summary>
    private void MoveCamera(Vector3 direction)
    {
        cam.transform.Translate(direction * stepSize, Space.World);
    }
    /// <summary>
    /// Every check uses GetKeyDown, so holding a key acts once per press, not once per frame.
    /// </summary>
    private void HandleCameraInputs()
    {
        // camera control
        // pause/unpause with 'p' key
        if (!paused && Input.GetKeyDown(KeyCode.P))
        {
            Pause();
        }
        else if (paused && Input.GetKeyDown(KeyCode.P))
        {
            UnPause();
        }
        
        // camera movement
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            MoveCamera(cam.transform.up);
        }
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            MoveCamera(-cam.transform.up);
        }
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            MoveCamera(-cam.transform.right);
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            MoveCamera(cam.transform.right);
        }
        if (Input.GetKeyDown(KeyCode.W))
        {
            MoveCamera(cam.transform.forward);
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            MoveCamera(-cam.transform.forward);
        }
        //reupdate wAxisLoc based on key presses, moving by stepSize:
        if (Input.GetKeyDown(KeyCode.D))
        {
            // With side 10 and stepSize 1 the slice stays within [-6, 6], one step beyond each
            // face of the tesseract.
            wAxisLoc += stepSize;
            if (wAxisLoc > tesseractSideLength / 2f+stepSize)
            {
                wAxisLoc = (tesseractSideLength / 2f + stepSize);
            }
        }
        if (Input.GetKeyDown(KeyCode.A))
        {
            wAxisLoc -= stepSize;
            if (wAxisLoc < -tesseractSideLength / 2f-stepSize)
            {
                wAxisLoc = -(tesseractSideLength / 2f + stepSize);
            }
        }

        // camera pitch (x-axis)
        if (Input.GetKeyDown(KeyCode.T)) // Rotate up
        {
            // Pitch and yaw are applied in the camera's own space by RotateCamera, in 7.5 degree
            // steps.
            RotateCamera(-Vector3.right * rotStep);
        }
        if (Input.GetKeyDown(KeyCode.G)) // Rotate down
        {
            RotateCamera(Vector3.right * rotStep);
        }
        // camera yaw (y-axis)
        if (Input.GetKeyDown(KeyCode.F)) // Rotate left
        {
            RotateCamera(-Vector3.up * rotStep);
        }
        if (Input.GetKeyDown(KeyCode.H)) // Rotate right
        {
            RotateCamera(Vector3.up * rotStep);
        }
        // predefined cam positions
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            // Number keys 1 to 5 start the preset camera animations below, each lasting 1 second.
            cameraTransitionOne();
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            cameraTransitionTwo();
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            cameraTransitionThree();
        }
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            cameraTransitionFour();
        }
        if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            cameraTransitionFive();
        }
        
        //press c to swap between viewing all vs. viewing from wAxisLoc
        if (Input.GetKeyDown(KeyCode.C))
        {
            swapView();
        }
    }

    /// <summary>
    /// Snaps the camera position to multiples of stepSize, the rotation to multiples of rotStep and
    /// wAxisLoc to multiples of stepSize every frame, then shows the result. Mathf.Round sends
    /// halves to the even integer, so with stepSize 2 an x of -13 gives -6.5, rounds to -6 and
    /// becomes -12.
    /// </summary>
    private void UpdateCameraPositionDisplays()
    {
        if (!isEditingPosition[0])
        {
            float xPos = Mathf.Round(cam.transform.position.x / (stepSize)) * (stepSize);
            cam.transform.position = new Vector3(xPos, cam.transform.position.y, cam.transform.position.z);
            repPositions[0].text = xPos.ToString("F1");
            CenterTextRectTransform(repPositions[0]);
        }
        if (!isEditingPosition[1])
        {
            float yPos = Mathf.Round(cam.transform.position.y / (stepSize)) * (stepSize);
            cam.transform.position = new Vector3(cam.transform.position.x, yPos, cam.transform.position.z);
            repPositions[1].text = yPos.ToString("F1");
            CenterTextRectTransform(repPositions[1]);
        }
        if (!isEditingPosition[2])
        {
            float zPos = Mathf.Round(cam.transform.position.z / (stepSize)) * (stepSize);
            cam.transform.position = new Vector3(cam.transform.position.x, cam.transform.position.y, zPos);
            repPositions[2].text = zPos.ToString("F1");
            CenterTextRectTransform(repPositions[2]);
        }
        if (!isEditingPosition[3])
        {
            // Unlike the camera axes, the w value is written back to wAxisLoc itself, so a typed w
            // such as 0.4 becomes 0 on the next frame when stepSize is 1.
            float wPos = Mathf.Round(wAxisLoc / (stepSize)) * (stepSize);
            wAxisLoc = wPos;
            repPositions[3].text = wPos.ToString("F1");
            CenterTextRectTransform(repPositions[3]);
        }
        if (!isEditingPosition[4])
        {
            // eulerAngles reads back in the 0 to 360 range, so the shown angles are never negative
            // even after a field wrapped them to [-180, 180].
            float xRot = Mathf.Round(cam.transform.eulerAngles.x / rotStep) * rotStep;
            Vector3 newRot = cam.transform.eulerAngles;
            newRot.x = xRot;
            cam.transform.eulerAngles = newRot;
            repPositions[4].text = xRot.ToString("F1");
            CenterTextRectTransform(repPositions[4]);
        }
        if (!isEditingPosition[5])
        {
            float yRot = Mathf.Round(cam.transform.eulerAngles.y / rotStep) * rotStep;
            Vector3 newRot = cam.transform.eulerAngles;
            newRot.y = yRot;
            cam.transform.eulerAngles = newRot;
            repPositions[5].text = yRot.ToString("F1");
            CenterTextRectTransform(repPositions[5]);
        }
        if (!isEditingPosition[6])
        {
            float zRot = Mathf.Round(cam.transform.eulerAngles.z / rotStep) * rotStep;
            Vector3 newRot = cam.transform.eulerAngles;
            newRot.z = zRot;
            cam.transform.eulerAngles = newRot;
            repPositions[6].text = zRot.ToString("F1");
            CenterTextRectTransform(repPositions[6]);
        }
        if (!isEditingPosition[7])
        {
            // The axis-swap field is cleared every frame unless it is being edited, so a typed
            // letter acts once and disappears.
            repPositions[7].text = "";
            CenterTextRectTransform(repPositions[7]);
        }
    }

    /// <summary>
    /// Checks the settings in order, shows the first failing message and stops; the capacity test
    /// runs before the range tests.
    /// </summary>
    public void CheckForStart()
    {
        // maximum travel distance per step
        float maxTravelDist;
        // maxTravelDist is the smaller of side/20 and radius/4. With side 10 and radius 0.25:
        // min(0.5, 0.0625) = 0.0625, ballSpacing = 2 * 0.3125 = 0.625, floor(10 / 0.625) = 16
        // slots per axis, so 16^4 = 65536 balls would fit.
        maxTravelDist = (tesseractSideLength/20f) > (ballRadius/4f) ? (ballRadius/4f) : (tesseractSideLength/20f);
        float ballSpacing = 2 * (ballRadius + maxTravelDist);
        float spacesInTesseract =  Mathf.Floor(tesseractSideLength/ballSpacing);
        // InstantiateAllBalls uses the same spacing and places at least this many grid points per
        // axis in exact arithmetic, so a count that passes here can be filled.
        float maxBallCount = Mathf.Pow(spacesInTesseract, 4f);

        // error detection
        if(ballCount>maxBallCount){
            ErrorDisplay("Adjust settings: Increase hypersphere count or side length, or decrease radius.\n Hyperspheres don't fit in the tesseract.");
            return;
        }
        if(tesseractSideLength <= 0 || tesseractSideLength > 1000)
        {
            ErrorDisplay("Tesseract side length too small, too large, or invalid \n(side length holds range (0, 1000])");
            return;
        }
        if(ballCount <= 0 || ballCount > 500)
        {
            ErrorDisplay("Hypersphere count too small, too large, or invalid \n(count holds range [1, 500])");
            return;
        }
        if(ballRadius <= 0 || ballRadius > 450)
        {
            ErrorDisplay("Hypersphere radius too small, too large, or invalid \n(radius holds range (0, 450])");
            return;
        }
        if(speed < 0)
        {
            ErrorDisplay("Speed invalid (must be non negative number)");
            return;
        }
        if(accel < 0)
        {
            ErrorDisplay("Acceleration invalid (must be non negative number)");
            return;
        }
        if(jerk < 0)
        {
            ErrorDisplay("Jerk invalid (must be non negative number)");
            return;
        }
        // A parse error left open from an earlier field edit also blocks the instructions here.
        if(!onError){
            // starts tesseract! + projections
            PopInstructions();
        }
    }

    /// <summary>
    /// Public and not called within this class; it assumes CheckForStart's limits already hold.
    /// </summary>
    public void Begin(){
        // An index of -1 matches no slot, so all three comparison objects are hidden.
        deactivateObjects(-1);
        settings.SetActive(false);
        signButtons.SetActive(true);
        beginCollection.SetActive(true);
        instructions.SetActive(false);

        // For example, side 25 gives stepSize 3; this must be set before started becomes true,
        // because the per-frame snapping divides by it.
        stepSize = Mathf.Ceil(tesseractSideLength / 10);

        // move or deactivate settings so it doesnt display
        started = true;

        // move camera into positiion
        Vector3 targetPosition = new Vector3(2f*tesseractSideLength, 0, 0); // Example target position
        Quaternion targetRotation = Quaternion.Euler(0, -90, 0); // Example target rotation
        // Uses the same pose as cameraTransitionOne, but over 1.5 seconds instead of 1.
        StartCoroutine(AnimateCameraMovement(targetPosition, targetRotation, 1.5f));
        
        InstantiateAllBalls();
        
    }

    /// <summary>
    /// Lays out ballCount points on a regular 4D grid so no two balls overlap at spawn, then clones
    /// the configured template at each point and starts every ball moving.
    /// </summary>
    private void InstantiateAllBalls()
    {
            hyperBalls = new GameObject[ballCount];
            
            // The template is set up before cloning, so every clone starts with the same radius,
            // diameter-sized scale and bound.
            singularHyperBall.GetComponent<HyperBall>().radius = ballRadius;
            singularHyperBall.transform.localScale = new Vector3(2 * ballRadius, 2 * ballRadius, 2 * ballRadius);
            float bound = tesseractSideLength / 2f;
            singularHyperBall.GetComponent<HyperBall>().bound = bound;

            // must stay as positive
            float maxTravelDist = (tesseractSideLength/20f) > (ballRadius/4f) ? (ballRadius/4f) : (tesseractSideLength/20f);
            float distFromWall = ballRadius + maxTravelDist;

            // make array of points to instantiate in order to ensure no overlap:
            List<Vector4> points = new List<Vector4>();

            // create as many points as balls needed
            for (float w = -bound + distFromWall; w <= bound - ballRadius; w += 2 * distFromWall)
            {
                for (float y = -bound + distFromWall; y <= bound - ballRadius; y += 2 * distFromWall)
                {
                    for (float z = -bound + distFromWall; z <= bound - ballRadius; z += 2 * distFromWall)
                    {
                        for (float x = -bound + distFromWall; x <= bound - ballRadius; x += 2 * distFromWall)
                        {
                            // The loops still visit every grid point, but only the first ballCount
                            // points are kept.
                            if (points.Count < ballCount)
                            {
                                points.Add(new Vector4(x, y, z, w));
                            }
                        }
                    }
                }
            }

            // instantiate hyperballs at the corresponding points
            for (int i = 0; i < ballCount; i++)
            {
                Vector3 startingPosition = new Vector3(points[i].x, points[i].y, points[i].z);
                // Only x, y and z become the transform position; w is stored separately on the
                // HyperBall.
                hyperBalls[i] = Instantiate(singularHyperBall, startingPosition, Quaternion.identity);
                hyperBalls[i].GetComponent<HyperBall>().wTransform = points[i].w;
            }

            if(jerk!=0 || accel!=0)
            {
                // A zero speed is raised to 0.000001 when acceleration or jerk is nonzero, so
                // StartMovement never gets an exact zero speed in that case.
                if(speed==0){
                    speed=0.000001f;
                }
            }
            // start that ball boii
            foreach (GameObject ball in hyperBalls)
            {
                ball.GetComponent<HyperBall>().StartMovement(speed, accel, jerk);
            }
        
    }

    /// <summary>
    /// Shows every ball at full view, tinting the tesseract a faint black and mapping each ball's w
    /// from [-side/2, side/2] onto blue-to-red.
    /// </summary>
    private void UpdateBallColors()
    {
        float minW = -tesseractSideLength / 2f;
        float maxW = tesseractSideLength / 2f;

        tesseract.GetComponent<Renderer>().material.color = new Color(0f, 0f, 0f, 60f/255);

        // update hyperballs
        foreach (GameObject ball in hyperBalls)
        {
            HyperBall hb = ball.GetComponent<HyperBall>();
            if (hb != null)
            {
                // With side 10, a ball at w = 2.5 gives (2.5 + 5) / 10 = 0.75, three quarters of
                // the way toward red; values outside the range are clamped to the end colours.
                float normalizedW = (hb.wTransform - minW) / (maxW - minW);
                normalizedW = Mathf.Clamp01(normalizedW); // Ensure value is between 0 and 1
                Color color = Color.Lerp(Color.blue, Color.red, normalizedW);
                ball.GetComponent<Renderer>().material.color = color;
            }
        }
    }

    /// <summary>
    /// Shows a single w slice: the tesseract is tinted by where wAxisLoc sits in its range, and
    /// each ball is greyed and faded by its distance from that slice.
    /// </summary>
    private void UpdateTransparency()
    {
        // dimensions of tesseract or hyperball
        // transparency of object based on distance from chosen w axis/4th axis:
        float epsilon = 4*stepSize; // negative or positive amount, if not in region its don't show
        // This range matches the clamp on wAxisLoc, so the tesseract tint covers the full
        // blue-to-red span.
        float minW = -tesseractSideLength / 2f - stepSize;
        float maxW = tesseractSideLength / 2f + stepSize;
        //hyperballs need distance from chosen w not itselfs w axis

        // update tesseract
        float normalizedWTess = (wAxisLoc - minW) / (maxW - minW);
        normalizedWTess = Mathf.Clamp01(normalizedWTess);
        Color colorTess = Color.Lerp(Color.blue, Color.red, normalizedWTess);

        Renderer tessRenderer = tesseract.GetComponent<Renderer>();
        if (tessRenderer != null)
        {
            tessRenderer.material.color = new Color(colorTess.r, colorTess.g, colorTess.b, 0.7f);
        }

        // update hyperballs
        foreach (GameObject ball in hyperBalls)
        {
            HyperBall hb = ball.GetComponent<HyperBall>();
            if (hb == null) continue; // Skip if the component is not present

            
            // Calculate transparency (alpha) based on distance
            float distance = wAxisLoc - hb.fourDPosition.w;
            float absDistance = Mathf.Abs(distance);
            
            // adjust values: if in the positive w direcition, easier to see and opaque vs. if in the negative w direction
            // Get the Renderer component attached to the ball
            Renderer ballRenderer = ball.GetComponent<Renderer>();

            // Check if the Renderer component is found
            if (ballRenderer != null)
            {
                // Access the material (color)
                Material material = ballRenderer.material;
                if (absDistance < epsilon)
                {
                    // With epsilon 4 and wAxisLoc 0, a ball at w = -2 gets distance 2, alpha 0.5
                    // and grey 0.75, lighter; a ball at w = 2 gets alpha 0.5 and grey 0.25,
                    // darker. Alpha falls linearly to 0 at the edge of the band.
                    float alpha = 1f - absDistance / epsilon;
                    //normalize distance around 0 for clamping colors
                    float normalizedDistance = 0.5f + 0.5f * (distance/epsilon); // maps to [0, 1]
                    material.color = new Color(normalizedDistance, normalizedDistance, normalizedDistance, alpha);
                }
                else
                {
                    //keep rgb same when not in range
                    material.color = new Color(material.color.r, material.color.g, material.color.b, 0f);
                }
            }
        }
    }

    /// <summary>
    /// Shows the message in the first TextMeshProUGUI under errorImage and sets onError, which both
    /// CheckForStart and Update read.
    /// </summary>
    private void ErrorDisplay(string error)
    {
        onError = true;
        errorImage.SetActive(true);
        // Find the TextMeshProUGUI component in the errorImage's children
        TextMeshProUGUI errorText = errorImage.GetComponentInChildren<TextMeshProUGUI>();
        if (errorText != null)
        {
            errorText.text = error;
        }
        else
        {
            Debug.LogWarning("Error text not found as a child of errorImage.");
        }
    }
    
    private void CloseError()
    {
        onError = false;
        errorImage.SetActive(false);
    }

    /// <summary>
    /// Called every frame for each refreshed field, so the text stays centred however the input
    /// field moves it while typing.
    /// </summary>
    private void CenterTextRectTransform(TMP_InputField inputField)
    {
        RectTransform textRectTransform = inputField.textComponent.rectTransform;
        textRectTransform.localPosition = Vector3.zero; // Reset position to center
        textRectTransform.anchorMin = new Vector2(0.5f, 0.5f); // Anchor to center
        textRectTransform.anchorMax = new Vector2(0.5f, 0.5f); // Anchor to center
        textRectTransform.pivot = new Vector2(0.5f, 0.5f);    // Center pivot
    }

    /// <summary>
    /// Rotation is in local space, so pitch always turns about the camera's current right axis,
    /// even after yawing.
    /// </summary>
    private void RotateCamera(Vector3 eulerAngles)
    {
        cam.transform.Rotate(eulerAngles, Space.Self);
    } 

    public void PopInstructions(){
        instructions.SetActive(true);
    }

    /// <summary>
    /// Iterates hyperBalls, so it expects Begin to have spawned the balls; the button swap keeps
    /// the visible control in step with paused.
    /// </summary>
    public void Pause()
    {
        pauseButton.SetActive(false);
        playButton.SetActive(true);
        paused=true;
        foreach (GameObject ball in hyperBalls)
        {
            HyperBall hb = ball.GetComponent<HyperBall>();
            if (hb != null)
            {
                hb.pause();
            }
        }
    }

    public void UnPause()
    {
        playButton.SetActive(false);
        pauseButton.SetActive(true);
        paused=false;
        foreach (GameObject ball in hyperBalls)
        {
            HyperBall hb = ball.GetComponent<HyperBall>();
            if (hb != null)
            {
                hb.unpause();
            }
        }
    }

    /// <summary>
    /// eyeOn is visible exactly when allViewing is true.
    /// </summary>
    public void swapView()
    {
        if(allViewing){
            allViewing=false;
            eyeOn.SetActive(false);
            eyeOff.SetActive(true);
        }
        else{
            allViewing=true;
            eyeOff.SetActive(false);
            eyeOn.SetActive(true);
        }
    }

    /// <summary>
    /// Picks one of three comparison objects by side length (up to 7.5, below 60, or 60 and above)
    /// and places it in proportion to the side. For side 10: (77/150 * 10, -3/60 * 10, -40/60 * 10)
    /// = (5.13, -0.5, -6.67).
    /// </summary>
    private void displayNextTo(){
        if(tesseractSideLength <= (15/2f))
        {
            //very small tess
            deactivateObjects(0);
            itemsForComp[0].transform.localPosition = new Vector3(0.4f * tesseractSideLength, 0f, -1f * tesseractSideLength);
        }
        else if (tesseractSideLength < 60)
        {
            //smaller tess
            deactivateObjects(1);
            itemsForComp[1].transform.localPosition = new Vector3((77f/150f) * tesseractSideLength, (-3f/60f) * tesseractSideLength, -(40f/60f) * tesseractSideLength);
        }
        else
        {
            //default bigger tess
            deactivateObjects(2);
            // In the largest band the x offset adds a fixed 200 units on top of the side length.
            itemsForComp[2].transform.localPosition = new Vector3(tesseractSideLength + 200, 0f, (31f/75f) * tesseractSideLength);
        }
    }

    /// <summary>
    /// Activates only the slot equal to index and hides the other two; any index outside 0 to 2
    /// hides all three.
    /// </summary>
    private void deactivateObjects(int index){
        for(int i = 0; i < 3; i++)
        {
            if(i==index){
                itemsForComp[i].SetActive(true);
            }
            else{
                itemsForComp[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Animates the tesseract to the new side length and re-places the comparison object; the
    /// camera moves only when the size band Mathf.Ceil(side / 10) changes.
    /// </summary>
    private void UpdateTesseractScale()
    {
        if (tesseract != null)
        {
            // deactivate the next to comparsions seen for current:
            deactivateObjects(-1);

            // scale changes in camera view - adjust
            float newSizeFactor = Mathf.Ceil(tesseractSideLength / 10);

            Vector3 startPositionCam = cam.transform.position;
            // For side 25 the factor is 3, giving a target of (-39, 3, -37); for side 10 the
            // factor is 1, giving the initial pose (-13, 1, -13).
            Vector3 targetPositionCam = new Vector3(newSizeFactor * -13, newSizeFactor * 1, newSizeFactor * -13 + (newSizeFactor - 1));

            // The current band is worked out from the scale now on screen, so moving from 10 to 15
            // (band 1 to band 2) moves the camera, while 11 to 19 does not.
            if (newSizeFactor != Mathf.CeilToInt(tesseract.transform.localScale.x / 10))
            {
                // Despite the name, this value is the animation duration: 0.1 seconds when growing
                // and 0.4 seconds when shrinking.
                float smoothness = newSizeFactor > Mathf.CeilToInt(tesseract.transform.localScale.x / 10) ? 0.1f : 0.4f; // s-curve
                StartCoroutine(AnimateCameraPosition(startPositionCam, targetPositionCam, smoothness));
            }

            //actually update
            StartCoroutine(AnimateTesseractScale(tesseract.transform.localScale, new Vector3(tesseractSideLength, tesseractSideLength, tesseractSideLength), 0.25f));
        
            // Runs at once, without waiting for the scale animation, since it depends only on
            // tesseractSideLength.
            displayNextTo();
        }
    }

    /// <summary>
    /// Lerps linearly by elapsed time over the duration; the first step runs inside StartCoroutine
    /// with t = 0, and the final line makes sure the exact target is reached even if the last frame
    /// overshoots.
    /// </summary>
    private IEnumerator AnimateTesseractScale(Vector3 startScale, Vector3 targetScale, float duration)
    {
        float elapsedTime = 0f;
        while (elapsedTime < duration)
        {
            // Interpolate between start and target scale
            Vector3 newScale = Vector3.Lerp(startScale, targetScale, elapsedTime / duration);
            tesseract.transform.localScale = newScale;

            // Increment elapsed time
            elapsedTime += Time.deltaTime;

            // Wait for the next frame
            yield return null;
        }

        // Ensure the final scale is exactly targetScale
        tesseract.transform.localScale = targetScale;
    }

    /// <summary>
    /// Lerps from the captured start each frame, not from the current position, so other per-frame
    /// changes to the camera do not build up during the animation.
    /// </summary>
    private IEnumerator AnimateCameraPosition(Vector3 startPosition, Vector3 targetPosition, float duration)
    {
        float elapsedTime = 0f;

        // Smoothly interpolate the position
        while (elapsedTime < duration)
        {
            cam.transform.position = Vector3.Lerp(startPosition, targetPosition, elapsedTime / duration);

            elapsedTime += Time.deltaTime;
            yield return null;
        }

        cam.transform.position = targetPosition; // Ensure final position matches
    }

    /// <summary>
    /// Position and rotation share one normalised time, so both arrive together; Slerp keeps the
    /// turn at an even angular rate.
    /// </summary>
    IEnumerator AnimateCameraMovement(Vector3 targetPosition, Quaternion targetRotation, float duration)
    {
        Vector3 initialPosition = cam.transform.position;
        Quaternion initialRotation = cam.transform.rotation;
        float elapsedTime = 0f;

        // Smoothly interpolate the position and swap between the start and end values of the cameras transform variables depending on how long its been running
        while (elapsedTime < duration)
        {
            cam.transform.position = Vector3.Lerp(initialPosition, targetPosition, elapsedTime / duration);
            cam.transform.rotation = Quaternion.Slerp(initialRotation, targetRotation, elapsedTime / duration);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // Ensure the camera ends up at the target position and rotation
        cam.transform.position = targetPosition;
        cam.transform.rotation = targetRotation;
    }

    /// <summary>
    /// Each preset scales its position by tesseractSideLength, so the framing stays the same for
    /// any size; this one matches the pose used by Begin.
    /// </summary>
    public void cameraTransitionOne(){
        // move camera into position
        Vector3 targetPosition = new Vector3(2f*tesseractSideLength, 0, 0); // Example target position
        Quaternion targetRotation = Quaternion.Euler(0, -90, 0); // Example target rotation
        StartCoroutine(AnimateCameraMovement(targetPosition, targetRotation, 1f));
    }
    
    public void cameraTransitionTwo(){
        // move camera into position
        Vector3 targetPosition = new Vector3(1.1f*tesseractSideLength, 0.8f*tesseractSideLength, -1.1f*tesseractSideLength); // Example target position
        Quaternion targetRotation = Quaternion.Euler(22.5f, -45f, 0); // Example target rotation
        StartCoroutine(AnimateCameraMovement(targetPosition, targetRotation, 1f));
    }
    
    public void cameraTransitionThree(){
        // move camera into position
        Vector3 targetPosition = new Vector3(0, -1.5f*tesseractSideLength, 0); // Example target position
        // Looks straight up from below the tesseract.
        Quaternion targetRotation = Quaternion.Euler(-90, 0, 0); // Example target rotation
        StartCoroutine(AnimateCameraMovement(targetPosition, targetRotation, 1f));
    }
    
    public void cameraTransitionFour(){
        // move camera into position
        Vector3 targetPosition = new Vector3(0, 1.5f*tesseractSideLength, 1.5f*tesseractSideLength); // Example target position
        Quaternion targetRotation = Quaternion.Euler(45, -180, 0); // Example target rotation
        StartCoroutine(AnimateCameraMovement(targetPosition, targetRotation, 1f));
    }
    
    public void cameraTransitionFive(){
        // move camera into position
        Vector3 targetPosition = new Vector3(-1.3f*tesseractSideLength, tesseractSideLength, tesseractSideLength); // Example target position
        Quaternion targetRotation = Quaternion.Euler(30, 127.5f, 0); // Example target rotation
        StartCoroutine(AnimateCameraMovement(targetPosition, targetRotation, 1f));
    }

    /// <summary>
    /// Parse failure shows an error; a parsed value outside (0, 1000] is silently ignored. Either
    /// way the field is rewritten with the value in effect, and the rescale runs even when the
    /// value did not change.
    /// </summary>
    private void UpdateSideLength(string input){
        if (float.TryParse(input, out float result)) {
            // Use the updated value anywhere in the script
            tesseractSideLength = result>0 && result<=1000 ? result : tesseractSideLength;
            UpdateTesseractScale();
        } else {
            ErrorDisplay("Enter positive numerical value for side length");
        }
        inputs[0].text = tesseractSideLength.ToString();
    }

    private void UpdateBallCount(string input){
        // int.TryParse rejects inputs like 2.5, so they show the error instead of being rounded.
        if (int.TryParse(input, out int result)) {
            // Use the updated value anywhere in the script
            ballCount = result>0 && result<=500 ? result : ballCount;
        } else {
            ErrorDisplay("Enter positive integer value for ballCount");
        }
        inputs[1].text = ballCount.ToString();
    }

    private void UpdateRadius(string input){
        if (float.TryParse(input, out float result)) {
            // Use the updated value anywhere in the script
            ballRadius = result>0 && result<=450 ? result : ballRadius;
        } else {
            ErrorDisplay("Enter positive numerical value for radius");
        }
        inputs[2].text = ballRadius.ToString();
    }

    /// <summary>
    /// Zero is accepted here; InstantiateAllBalls later raises it slightly if acceleration or jerk
    /// is nonzero.
    /// </summary>
    private void UpdateSpeed(string input){
        if (float.TryParse(input, out float result)) {
            // Use the updated value anywhere in the script
            speed = (result >= 0) ? result : speed;
        } else {
            ErrorDisplay("Enter non negative numerical value for speed");
        }
        inputs[3].text = speed.ToString();
    }

    private void UpdateAccel(string input){
        if (float.TryParse(input, out float result)) {
            // Use the updated value anywhere in the script
            accel = (result >= 0) ? result : accel;
        } else {
            ErrorDisplay("Enter non negative numerical value for acceleration");
        }
        inputs[4].text = accel.ToString();
    }

    private void UpdateJerk(string input){
        if (float.TryParse(input, out float result))
        {
            // Use the updated value anywhere in the script
            jerk = (result >= 0) ? result : jerk;
        }
        else
        {
            ErrorDisplay("Enter non negative numerical value for jerk");
        }
        inputs[5].text = jerk.ToString();
    }

    /// <summary>
    /// Accepts a value only if its magnitude is greater than the side length and less than 5000;
    /// with side 10, -15 is applied and 5 is ignored. Rejected input shows no error, and the next
    /// refresh puts the current value back in the field.
    /// </summary>
    private void UpdateXCam(string input)
    {
        if (float.TryParse(input, out float result))
        {
            if (Mathf.Abs(result) > tesseractSideLength && Mathf.Abs(result)<5000) // Ensure camera stays outside the tesseract
            {
                cam.transform.position = new Vector3(result, cam.transform.position.y, cam.transform.position.z);
            }
        }
    }

    private void UpdateYCam(string input)
    {
        if (float.TryParse(input, out float result))
        {
            if (Mathf.Abs(result) > tesseractSideLength && Mathf.Abs(result)<5000) // Ensure camera stays outside the tesseract
            {
                cam.transform.position = new Vector3(cam.transform.position.x, result, cam.transform.position.z);
            }
        }
    }

    private void UpdateZCam(string input)
    {
        if (float.TryParse(input, out float result))
        {
            if (Mathf.Abs(result) > tesseractSideLength && Mathf.Abs(result)<5000) // Ensure camera stays outside the tesseract
            {
                cam.transform.position = new Vector3(cam.transform.position.x, cam.transform.position.y, result);
            }
        }
    }

    private void UpdateWCam(string input)
    {
        if (float.TryParse(input, out float result))
        {
            // Uses the same limit as the A and D keys, plus or minus (side/2 + stepSize); the
            // value is snapped to stepSize on the next frame.
            if (Mathf.Abs(result) <= Mathf.Abs(tesseractSideLength/2f+stepSize)) // Ensure input is within w range
            {
                wAxisLoc = result;
            }
        }
    }

    private void UpdateXCamRot(string input)
    {
        if (float.TryParse(input, out float result))
        {
            // For example, 270 becomes -90; eulerAngles stores it as 270 again, so the displayed
            // value returns to the 0 to 360 range.
            result = Mathf.DeltaAngle(0f, result); // Wrap to [-180, 180]
            Vector3 currentRot = cam.transform.eulerAngles;
            currentRot.x = result;
            cam.transform.eulerAngles = currentRot;
        }
    }

    private void UpdateYCamRot(string input)
    {
        if (float.TryParse(input, out float result))
        {
            result = Mathf.DeltaAngle(0f, result); // Wrap to [-180, 180]
            Vector3 currentRot = cam.transform.eulerAngles;
            currentRot.y = result;
            cam.transform.eulerAngles = currentRot;
        }
    }

    private void UpdateZCamRot(string input)
    {
        if (float.TryParse(input, out float result))
        {
            result = Mathf.DeltaAngle(0f, result); // Wrap to [-180, 180]
            Vector3 currentRot = cam.transform.eulerAngles;
            currentRot.z = result;
            cam.transform.eulerAngles = currentRot;
        }
    }

    /// <summary>
    /// Matches x, y or z in either case and swaps that axis with w; any other text does nothing and
    /// is cleared by the next refresh.
    /// </summary>
    private void UpdateWCamRot(string input)
    {
        if (input.ToLower().Equals("x"))
        {
            swapDimensions('x'); // swaps with w
        }
        if (input.ToLower().Equals("y"))
        {
            swapDimensions('y'); // swaps with w
        }
        if (input.ToLower().Equals("z"))
        {
            swapDimensions('z'); // swaps with w
        }
    }

    /// <summary>
    /// Swaps, for every ball, the chosen spatial axis with w in position, velocity, acceleration,
    /// jerk and the paused-value holders, so the motion continues in the relabelled space.
    /// </summary>
    private void swapDimensions(char input)
    {
        foreach (GameObject ball in hyperBalls)
        {
            HyperBall hb = ball.GetComponent<HyperBall>();
            if (hb != null)
            {
                // The w values are copied first because they are overwritten before the spatial
                // fields receive them.
                float tempW = hb.wTransform;
                float tempWVel = hb.wVel;
                float tempWAccel = hb.wAccel;
                float tempWJerk = hb.wJerk;
                // Only x, y or z reach here, so axis is 0, 1 or 2, and w sits at offset 3 in each
                // group of four.
                int axis = "xyz".IndexOf(input);
                for (int i = 0; i < 12; i += 4) // the values held while paused swap too
                {
                    // tmpHolders is handled as three groups of four, one per axis then w; for y
                    // (axis 1) the pairs swapped are 1 with 3, 5 with 7, and 9 with 11.
                    float held = hb.tmpHolders[i + axis];
                    hb.tmpHolders[i + axis] = hb.tmpHolders[i + 3];
                    hb.tmpHolders[i + 3] = held;
                }

                if (input == 'x')
                {
                    // The spatial coordinate comes from the local position, and the old w is
                    // written back into that same local axis.
                    hb.wTransform = ball.transform.localPosition.x;
                    hb.wVel = hb.xVel;
                    hb.wAccel = hb.xAccel;
                    hb.wJerk = hb.xJerk;

                    ball.transform.localPosition = new Vector3(tempW, ball.transform.localPosition.y, ball.transform.localPosition.z);

                    hb.xVel = tempWVel;
                    hb.xAccel = tempWAccel;
                    hb.xJerk = tempWJerk;
                }
                else if(input == 'y')
                {
                    hb.wTransform = ball.transform.localPosition.y;
                    hb.wVel = hb.yVel;
                    hb.wAccel = hb.yAccel;
                    hb.wJerk = hb.yJerk;

                    ball.transform.localPosition = new Vector3(ball.transform.localPosition.x, tempW, ball.transform.localPosition.z);

                    hb.yVel = tempWVel;
                    hb.yAccel = tempWAccel;
                    hb.yJerk = tempWJerk;
                }
                else if (input == 'z')
                {
                    hb.wTransform = ball.transform.localPosition.z;
                    hb.wVel = hb.zVel;
                    hb.wAccel = hb.zAccel;
                    hb.wJerk = hb.zJerk;

                    ball.transform.localPosition = new Vector3(ball.transform.localPosition.x, ball.transform.localPosition.y, tempW);

                    hb.zVel = tempWVel;
                    hb.zAccel = tempWAccel;
                    hb.zJerk = tempWJerk;
                }
            }
        }
    }


}
