using System.Collections;
using UnityEngine;
using System;

/// <summary>
/// Класс описывающий производимые с кубиком действия. Бросок, остановка и пр.
/// </summary>
public class Cube : MonoBehaviour
{
    /// <summary>
    /// Результат  оброска
    /// </summary>
    public int result;
    /// <summary>
    /// Завершился ли этап броска
    /// </summary>
    public bool moveAllowed;
    //камера, смотрящая поле со стороны
    public Camera cubeCamera;
    //сам кубик-невидимка, стоящий на осевой в центре игрового поля
    public Transform cube;
   
    private Animator animator;
    private TrailRenderer trailRenderer;
    
    /// <summary>
    /// Скорость вращения кубика во высемя броска. Например в случае автоброска скорость большая, для того
    /// чтобы игра быстрее продвигалась. В случае с человеком - наоборот, для эстетического удовольствия..
    /// </summary>
    private float _rotationSpeed = 270f;
    /// <summary>
    /// Requires an Animator on this object and a TrailRenderer on the cube transform, else later
    /// calls throw.
    /// </summary>
    public void Awake()
    {
        animator = transform.GetComponent<Animator>();
        trailRenderer = cube.GetComponent<TrailRenderer>();
        animator.StopPlayback();
    }

    //Активируем кнопку с видеокамерой для текущего игрока
    void OnEnable()
    {
		// Runs whenever this object is activated, including by SwitchCubeVisibility at the start
		// of a throw.
		if (GameManager.instance.uiManager.dockCamButton != null && !GameManager.instance.uiManager.dockCamButton.isActiveAndEnabled)
		{
			GameManager.instance.uiManager.dockCamButton.gameObject.SetActive(true);
		}
    }

    //Дезактивируем кнопку с видеокамерой для текущего игрока
    void OnDisable()
    {
		// GameManager.isActive is checked first, so the button is left alone while it is false.
		if (GameManager.isActive && GameManager.instance.uiManager.dockCamButton != null)
		{
			GameManager.instance.uiManager.dockCamButton.gameObject.SetActive(false);
		}
    }


    /// <summary>
    /// Бросок кубика. Вызывается из класса MoveBack или из PlayerStateUI
    /// </summary>
    /// <returns></returns>
    public int ThrowCube()
    {
        // Only materials whose name contains "Red" take the current player's colour, with emission
        // at 30 % of it. Reading materials gives this renderer its own copies.
        foreach (var material in cube.GetComponent<Renderer>().materials)
        {
            if (material.name.Contains("Red"))
            {
                material.color = GameManager.instance.currentPlayer.colour;
                material.SetColor("_EmissionColor", material.color * 0.3f);
                trailRenderer.material.SetColor("_EmisColor", material.color);
            }
        }
        // false marks the throw as running and makes SwitchCubeVisibility show the cube.
        moveAllowed = false;
        SwitchCubeVisibility();
        //создаем случайное число и округляем его до целого
        result = (int)System.Math.Round((double)StateManager.instance.seedRand.Next(99, 601) / 100);
        GetComponent<Collider>().enabled = !GameManager.instance.currentPlayer.ishuman;
        // The result is fixed before the spin starts; StopCube later turns the cube to show it.
        StartCoroutine(RotateCube());
        return result;
    }

    /// <summary>
    /// Изменение видимости кубика
    /// </summary>
    public void SwitchCubeVisibility()
    {
        if (transform == null)
        {
            return;
        }

        // Nothing changes while the cube has no parent.
        if (transform.parent != null)
        {
            gameObject.SetActive(!moveAllowed);
            cube.GetComponent<Renderer>().enabled = !moveAllowed;
            GetComponent<Collider>().enabled = !moveAllowed;
        }
    }

    /// <summary>
    /// Hide and Show touch only the renderer and collider; the active state and moveAllowed stay as
    /// they are.
    /// </summary>
    public void Hide()
    {
        cube.GetComponent<Renderer>().enabled = false;
        GetComponent<Collider>().enabled = false;
    }

    public void Show()
    {
        cube.GetComponent<Renderer>().enabled = true;
        GetComponent<Collider>().enabled = true;
    }


    /// <summary>
    /// просто вращаем кубик по всем осям. Результат и визуальная и условная демонстрация броска
    /// </summary>
    /// <returns>Ожидаем окончания вращения</returns>
    public IEnumerator RotateCube()
    {
        // The modulo keeps _t below 0.9, so this loop never ends by itself; only StopAllCoroutines
        // in StopTheCube ends it. Example: 0.89 + 0.02 wraps to 0.01.
        _rotationSpeed = 270f;
        float _t = 0;
        while (_t < 1f)
        {
            _t += Time.deltaTime / 2f;
            _t %= 0.9f;
            // Spins at _rotationSpeed degrees per second around an axis that drifts between two directions
            // as _t grows.
            cube.Rotate(Vector3.Lerp(Quaternion.Euler(180, 90, -90) * transform.up, transform.up, _t), _rotationSpeed * Time.deltaTime);
            yield return null;
        }
    }

    public IEnumerator StopCube()
    {
        // With int arguments the max is excluded, so one of the three fly clips is picked.
        int rand = UnityEngine.Random.Range(0, 3);
        switch(rand)
        {
            case 0:
                animator.Play("CubeFly");
                break;
            case 1:
                animator.Play("CubeFly1");
                break;
            case 2:
                animator.Play("CubeFly2");
                break;
        }

        // Each result 1..6 has a fixed end rotation; any other value matches no case and keeps the
        // default Quaternion.
        Quaternion finishRotation = new Quaternion();
        switch (result)
        {
            case 1:
                finishRotation = Quaternion.Euler(270, 0, 0);
                break;
            case 2:
                finishRotation = Quaternion.Euler(0, 180, 90);
                break;
            case 3:
                finishRotation = Quaternion.Euler(0, 180, 180);
                break;
            case 4:
                finishRotation = Quaternion.Euler(0, 180, 0);
                break;
            case 5:
                finishRotation = Quaternion.Euler(0, 180, 270);
                break;
            case 6:
                finishRotation = Quaternion.Euler(90, 180, 0);
                break;
        }
        AudioManager.instance.PlayOnce(AudioManager.instance.cubeFly);
        float _t = 0;
        // Spins 180 degrees every frame for about one second, so the total spin depends on frame
        // rate.
        Vector3 axis = new Vector3(UnityEngine.Random.Range(-90, 90), UnityEngine.Random.Range(-90, 90), UnityEngine.Random.Range(-90, 90));
        while (_t < 1f)
        {
            _t += Time.deltaTime;
            cube.Rotate( axis, 180);
            yield return null;
        }
        Quaternion currentAngle = cube.rotation;
        _t = 0;
        while (_t < 1f)
        {
            // Turns to the final face over about half a second; Slerp clamps t above 1.
            _t += Time.deltaTime * 2;
            cube.rotation = Quaternion.Slerp(currentAngle,finishRotation, _t);
            yield return null;
        }
        yield return new WaitForSeconds(0.8f);
        animator.Play("CubeStop");
        animator.StopPlayback();
        // Deactivating also triggers OnDisable; moveAllowed is still set because this step runs to
        // its end with no further yield.
        gameObject.SetActive(false);
        moveAllowed = true;
    }

    /// <summary>
    /// При нажатиии мышкой (тачем) на кубик останавливаем его вращение и переходим к фазе определения клетки, куда нас кинуло
    /// </summary>
    private void StopTheCube()
    {
        // StopAllCoroutines ends the endless RotateCube before the stop sequence begins.
        StopAllCoroutines();
        StartCoroutine(StopCube());
    }

    public void StopTheCubeForBot()
    {
        // Same path as a click: faster spin, collider off so no second stop can be scheduled, then
        // a stop after 0.5 s. Invoke finds the method by its name string, so renaming StopTheCube
        // breaks this without a compile error.
        _rotationSpeed = 600f;
        GetComponent<Collider>().enabled = false;
        Invoke("StopTheCube", 0.5f);
    }

    private void Update()
    {
        // Any left click or touch is tested, but only a ray from cubeCamera that hits this object
        // stops the cube.
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit = new RaycastHit();
            Ray ray = cubeCamera.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.transform.gameObject == gameObject)
                {
                    _rotationSpeed = 600f;
                    GetComponent<Collider>().enabled = false;
                    Invoke("StopTheCube", 0.5f);
                }
            }
        }
    }
}
