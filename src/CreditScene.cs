/*
 * Builds the end-credits roll. Each role becomes a pooled Credit under the holder, gets its names
 * appended, and is queued in creditList in display order. Calibrate then stacks the credits
 * downward and records the total height. The holder is then scrolled upward at creditSpeed units
 * per second. When the holder has moved past the whole stack, or Escape is released, GotoMap stops
 * the animation and music and fades to the Map scene. Calibrate must run before Animate, because
 * Animate's exit threshold reads totalOffset.
 */
using UnityEngine;
using System.Collections.Generic;

public class CreditScene : MonoBehaviour {

    #region CONSTRUCTORS

    #endregion CONSTRUCTORS

    #region METHODS

    void Start() {
        KJCanary.PlayRenderedMusic("RadioSong");
        KJCanary.Singleton.StopBGMusic();

        Credit r = CreateCreditRole("Sonny");
        AddCreditName("by Brightfield Interactive", r);
        creditList.Add(r);

        r = CreateCreditRole("Executive Producer");
        AddCreditName("Morgan Hale", r);
        creditList.Add(r);

        r = CreateCreditRole("Producer and Lead Developer");
        AddCreditName("Tobias Wren", r);
        creditList.Add(r);

        r = CreateCreditRole("Engineering");
        AddCreditName("Elias Crane", r);
        AddCreditName("Nadia Voss", r);
        creditList.Add(r);

        r = CreateCreditRole("Lead Artist");
        AddCreditName("Owen Larkspur", r);
        creditList.Add(r);

        r = CreateCreditRole("Environmental Design");
        AddCreditName("Clara Whitfield", r);
        creditList.Add(r);

        r = CreateCreditRole("Environmental Texture");
        AddCreditName("Felix Harrow", r);
        AddCreditName("Marcus Dale", r);				
        creditList.Add(r);

        r = CreateCreditRole("UI Art and Design");
        AddCreditName("Ivo Brandt", r);
        AddCreditName("Northwind Art House", r);
        creditList.Add(r);

        r = CreateCreditRole("Sound and Music");
        AddCreditName("Simon Pike", r);
        creditList.Add(r);

        r = CreateCreditRole("Story");
        AddCreditName("Lucas Ferrand", r);
        creditList.Add(r);

        r = CreateCreditRole("Voice Acting");
        AddCreditName("Lucas Ferrand", r);
        AddCreditName("Hazel Moore", r);
        AddCreditName("Caleb Rowe", r);
        creditList.Add(r);

        r = CreateCreditRole("Original Song");
        AddCreditName("Rowan Ashby", r);
        creditList.Add(r);

        r = CreateCreditRole("Project Manager");
        AddCreditName("Martin 'Badger' Lund", r);
        creditList.Add(r);

        r = CreateCreditRole("Production Support");
        AddCreditName("Quillhopper", r);
        AddCreditName("Greta Holm", r);
        AddCreditName("Neil Barrow", r);
        creditList.Add(r);

        r = CreateCreditRole("DDF Test Team");
        AddCreditName("Adrian Kell", r);
        AddCreditName("Bram Ostrow", r);
        AddCreditName("Dmitri Fallon", r);
        AddCreditName("Theo Marsh", r);
        creditList.Add(r);

        r = CreateCreditRole("QA & Test Engineering");
        AddCreditName("Gideon Tull", r);
        creditList.Add(r);

        r = CreateCreditRole("Gameplay Testing");
        AddCreditName("Rafael Orme", r);
        AddCreditName("Tran Okada", r);
        AddCreditName("Dominic Vail", r);
        AddCreditName("Nils Oskar Berend", r);
        AddCreditName("Hector Salas", r);
        AddCreditName("Emil Varga", r);
        AddCreditName("Jonas Pellier", r);
        AddCreditName("Albert Crowe", r);
        AddCreditName("Diego Ferraz", r);
        AddCreditName("Ansel Gautier", r);
        AddCreditName("Lino Marco Reyes", r);
        AddCreditName("Kyle Barrow", r);

        // Player tester special thanks
        AddCreditName("Ashfang", r);
        AddCreditName("Boris Kalder", r);
        AddCreditName("Thelonius", r);
        AddCreditName("PingHunter", r);
        AddCreditName("LadyMythic", r);
        AddCreditName("Ray Tan", r);
        AddCreditName("Miles Ortega-Rai", r);
        AddCreditName("Haruto Sena", r);
        AddCreditName("Vortik", r);
        AddCreditName("MsKayEl", r);

        creditList.Add(r);

        // The scroll starts from beginHolderY (-300) rather than from the holder's origin.
        holderPosition = beginHolderY;

        Calibrate(creditList);
        // One direct call places the holder at its start position before any timed call runs.
        Animate();

        // Animate is registered with KJTime here; GotoMap removes this registration.
        if(animate)
            KJTime.Add(Animate, 0f, 0);
    }

    Credit CreateCreditRole(string roleName) {
        // SetParent with false keeps the credit's local values, and its scale is then reset to
        // one.
        Credit r = KJPool.GetNew<Credit>();
        r.name = roleName;
        r.transform.SetParent(holder.transform,false);
        r.transform.localScale = Vector3.one;
        return r; 
    }

    void AddCreditName(string name, Credit credit) { 
        credit.names.Add(name);
    }

    void Calibrate(List<Credit> creditList) {
        for (int i = 0; i < creditList.Count; i++) {
            // Each credit is placed at the current offsetY before the offset advances. The first
            // sits at 0, and each later one sits 100 plus 40 per name of the previous credit below
            // it.
            creditList[i].transform.localPosition = new Vector2(0f,offsetY);
            creditList[i].Deploy();
            CalculateOffsetY(creditList[i].names.Count);
        }
    }

    void Animate() {
        // Scaling by Time.deltaTime makes creditSpeed units per second, so at 40 the holder rises
        // 40 units each second.
        holderPosition += Time.deltaTime * creditSpeed;
        KJMath.SetY(holder.transform, holderPosition);

        // The threshold is -totalOffset - beginHolderY. Example: totalOffset -2000 gives 2300, so
        // from -300 the holder travels 2600 units, about 65 seconds at speed 40.
        if (holderPosition > (-1f * totalOffset) - beginHolderY) {
            GotoMap();
        }
    }

    void CalculateOffsetY(int previousListCount) {
        // Example: a credit with 3 names moves the next one down by 100 + 3 × 40 = 220.
        // totalOffset ends as the negative offset after the last credit.
        offsetY -= GAP_PER_CREDIT + (previousListCount * GAP_PER_NAME);
        totalOffset = offsetY;
    }

    public void GotoMap() {
        // Removing Animate first stops further scrolling and threshold checks during the fade.
        KJTime.Remove(Animate);
        KJCanary.StopMusic();
        KJCore.Singleton.Transitioner.FadeToScene("Map");
    }

    void Update() {
        if (Input.GetKeyUp(KeyCode.Escape))
            GotoMap();
    }

    #endregion METHODS

    #region FIELDS

    #pragma warning disable
    [SerializeField] GameObject holder;
    #pragma warning restore

    const float GAP_PER_CREDIT = 100f;
    const float GAP_PER_NAME = 40f;
    /// <summary>
    /// Position for the next credit; it only decreases.
    /// </summary>
    float offsetY = 0f;
    float holderPosition = 0f;
    float totalOffset = 0f;

    const float beginHolderY = -300f;

    /// <summary>
    /// When false, the holder is placed once but never scrolls.
    /// </summary>
    bool animate = true;

    float creditSpeed = 40f;

    List<Credit> creditList = new List<Credit>();

    #endregion FIELDS
}
