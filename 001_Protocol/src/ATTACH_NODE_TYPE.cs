/// <summary>
/// The kinds of attach node, with NONE as the zero default.
/// </summary>
public enum ATTACH_NODE_TYPE
{
    NONE,
    P_EF_HEAD,
    P_EF_STAR,
    P_PT_BACK,
    WP_L_HAND,
    WP_R_HAND,
}
