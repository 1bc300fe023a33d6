/*
 * Lists every recipe of an object's production config as a row of ingredient icons, an arrow and
 * the output icon. Init must run before Start, because Start reads proCfg to build the rows. The
 * close button hides the dialog through DialogController.
 */
using UnityEngine;
using UnityEngine.UI;
using CydaFen;

public class DialogRecipes : MonoBehaviour
{
    public MButton btnClose;
    public Transform recipeContainer;
    public GameObject sampleRecipeLine;
    public GameObject sampleIngredient;
    public GameObject sampleArrow;

    ProductionCfg proCfg;

    // Use this for initialization
    void Start()
    {
        btnClose.SetAction((w) =>
        {
            DialogController.Ins.Hide(transform);
        });

        // One row per recipe. Each input is cloned from sampleIngredient, then the arrow is added,
        // then the output is cloned from the same template, so a row reads inputs, arrow, output.
        foreach (Recipe recipe in proCfg.listRecipies)
        {
            GameObject ingredientLine = Instantiate(sampleRecipeLine);
            ingredientLine.SetActive(true);
            Utils.SetParent(ingredientLine.transform, recipeContainer);

            foreach (ResourcePack input in recipe.listInput)
            {
                GameObject ingredient = Instantiate(sampleIngredient);
                ingredient.SetActive(true);
                Utils.SetParentRecTransformIntact(ingredient.transform, ingredientLine.transform);
                SetIngredient(ingredient.transform, input.objID, input.amount);
            }

            GameObject arrow = Instantiate(sampleArrow);
            arrow.SetActive(true);
            Utils.SetParentRecTransformIntact(arrow.transform, ingredientLine.transform);

            GameObject output = Instantiate(sampleIngredient);
            output.SetActive(true);
            Utils.SetParent(output.transform, ingredientLine.transform);
            SetIngredient(output.transform, recipe.output.objID, recipe.output.amount);
        }
    }

    /// <summary>
    /// Fills a cloned ingredient's Icon child with the object's small sprite and its Amount child
    /// with the count as text.
    /// </summary>
    void SetIngredient(Transform tf, ObjID objID, int count)
    {
        Image img = Utils.FindDeepChild(tf, "Icon").GetComponent<Image>();
        Text txt = Utils.FindDeepChild(tf, "Amount").GetComponent<Text>();
        img.sprite = AutoGenManagers<Mapping>.Ins.GetSmallSizeSpriteFrom(objID);
        txt.text = count + string.Empty;
    }

    public void Init(BaseSave bs)
    {
        proCfg = GameUtil.Ins.GetCfg<ProductionCfg>(bs);
    }
}
