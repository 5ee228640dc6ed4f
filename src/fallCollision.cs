/*
 * Decides how touching an object tagged "plt" ends for the linked flipController. During flight,
 * and not during a fall, a touch by any own collider not tagged "succes" turns on the ragdoll. A
 * flipping hero whose rightStopaHero is above the surface instead gets targetOnGandY and onHandOn.
 */
using UnityEngine;

public class fallCollision : MonoBehaviour {

    public flipController mainClass;

    void OnCollisionEnter(Collision collision)
    {

        if (collision.gameObject.tag == "plt")//PLATFORM
        {

            if (mainClass.inFly)
            {

                if (!mainClass.inFall)
                {
                    //разбитие удачи / неудачи
                    if (collision.contacts[0].thisCollider.gameObject.tag != "succes")
                    {
                        mainClass.ragdollOn();
                        return;
                    }
                    else
                    {
                        if (collision.collider.gameObject.layer == 14)
                        {
                            if (mainClass.inFlip)
                            {

                                // Layer 14 uses the exact contact height with a 0.05 margin, so a
                                // contact at y 1.0 passes when rightStopaHero is above 0.95.
                                if (collision.contacts[0].point.y - 0.05f < mainClass.rightStopaHero.position.y)
                                {
                                    mainClass.targetOnGandY = collision.contacts[0].point.y;
                                    mainClass.onHandOn();
                                }

                            }

                        }
                        else
                        {
                            if (mainClass.inFlip)
                            {
                                // Other layers use the top of the struck collider's bounds, with a
                                // 0.1 margin.
                                if (collision.collider.bounds.max.y - 0.1f < mainClass.rightStopaHero.position.y)
                                {
                                    mainClass.targetOnGandY = collision.collider.bounds.max.y;
                                    mainClass.onHandOn();
                                }
                            }
                        }

                    }
                }

            }





        }

    }




}
