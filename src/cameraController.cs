using UnityEngine;

public class cameraController : MonoBehaviour {


    public Transform targetObject;
    float offset;
    public float maxOffset;

    public float rotateSpeed;

    [HideInInspector]
    public float _rotY;
    [HideInInspector]
    public float _rotX;

    public float swapTargetSpeed;//на будущее для обектов типа колес, которые начинают крутится и резко передают свой таргет к машине

    Vector3 _offset;
	
    [HideInInspector]
    public Vector3 prevVector;

    bool swapTargetOn;

    GameObject targetDot;

    byte limitSwapTimer;


	// Use this for initialization
	void Start () {

        rotateSpeed = globalManager.cameraRotateSpeed;

        _rotY = transform.eulerAngles.y;
        _rotX = transform.eulerAngles.x;

        offset = maxOffset;

        _offset = new Vector3(-offset, 0f, 0f);

        targetDot = new GameObject();
        targetDot.name = "cameraTargetDot";

        if (targetObject != null)
        {
            lookAtTarget();
        }

	}


    void LateUpdate()
    {
        //если таргет не null прыгаем в метод
        if (targetObject != null)
        {
            lookAtTarget();
        }
    }



    public void swapTarget(Transform newTarget)
    {
        targetObject = newTarget;
        limitSwapTimer = 0;
        swapTargetOn = true;
    }

    void lookAtTarget()
    {
        Vector3 nowTargetPoint = new Vector3();

        //если смена таргета включсена
        if (swapTargetOn)
        {
            nowTargetPoint = Vector3.MoveTowards(prevVector, targetObject.position, swapTargetSpeed * Time.deltaTime);

            prevVector = nowTargetPoint;

            //если новый таргет совпадает со старым таргетом, конец свапа
            if (nowTargetPoint == targetObject.position)
            {
                swapTargetOn = false;
            }
            //если свап превысил лимит по кадрам, то переходим сразу в таргет
            else
            {
                limitSwapTimer += 1;
                if (limitSwapTimer >= 20)//защита от не очень быстрой анимации
                {
                    nowTargetPoint = targetObject.position;
                    prevVector = nowTargetPoint;
                    swapTargetOn = false;
                }
            }
        }
        else
        {
            prevVector = targetObject.position;
            nowTargetPoint = targetObject.position;
        }

        //назад на кастомный оффсет

        if (offset < maxOffset)
        {
            offset += 0.1f;
        }
        if (offset > maxOffset)
        {
            offset -= 0.1f;
        }

        _offset = new Vector3(-offset, 0f, 0f);


        if (_rotX < -10f)
        {
            _rotX = -10f;
        } 
        if (_rotX > 75f)
        {
            _rotX = 75f;
        }

      

        Quaternion _rotationMouse = Quaternion.Euler(0, _rotY, _rotX);

        transform.position = nowTargetPoint - _rotationMouse * _offset;

        //трюк с объектом таргета, если tars - объект камеры, то камера теряет контроль и становится бестолковой, с объектом нормально
        targetDot.transform.position = nowTargetPoint;

        transform.LookAt(targetDot.transform);

        RaycastHit hit;
        Ray camRay = new Ray(targetObject.transform.position, transform.position - targetObject.transform.position);

        if (Physics.Raycast(camRay, out hit, offset) == true)
        {
            //только если обьект не ground или не next control ovject
            if (hit.collider.gameObject.layer != 10 && //ground
                hit.collider.gameObject.layer != 13 && //next tramp
                hit.collider.gameObject.layer != 14) //next wood part
            {
                transform.position = targetObject.position - (_rotationMouse * _offset + (transform.position - hit.point));
            }

        }

        //коррекция во время "падения"
        Ray boardCamRay = new Ray(transform.position, new Vector3(0f, -1f, 0f));
        if (Physics.Raycast(boardCamRay, out hit, 1f) == true)
        {
            if (hit.collider.gameObject.layer == 14)
            {
                _rotX += 3f;
            }
        }


    }
}
