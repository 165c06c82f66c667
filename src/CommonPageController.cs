/*
 * Concrete PageController that adds nothing; its constructor only calls the base.
 */
using UnityEngine;

public class CommonPageController : PageController
{
    public CommonPageController() : base()
    {

    }

}
