/// <summary>
/// Analytics parameter names; each is sent as its ToString form.
/// </summary>
public enum CustomEventParamName
{
    level,
    step,
    scenario,
    coins_now,
    coins_get,
    coins_cost,
    shoot_number,
    out_of_paint_action,
}
