/*
 * Plain integer enums for user profile and connection attributes. Each starts at zero and counts
 * up by one in declaration order, so the underlying numbers depend on member order.
 */
using FyberLitJson;


namespace FyberPlugin
{
    public enum UserGender
    {
        male = 0,
        female,
        other
    }

    public enum UserEthnicity
    {
        asian = 0,
        black,
        hispanic,
        indian,
        middle_eastern,
        native_american,
        pacific_islander,
        white,
        other
    }

    public enum UserEducation
    {
        /// <summary>
        /// Zero is other, so a default-initialized value reads as other rather than none.
        /// </summary>
        other = 0,
        none,
        high_school,
        in_college,
        some_college,
        associates,
        bachelors,
        masters,
        doctorate
    }

    public enum UserMaritalStatus
    {
        single = 0,
        relationship,
        married,
        divorced,
        engaged
    }

    public enum UserSexualOrientation
    {
        straight = 0,
        bisexual,
        gay,
        unknown
    }

    public enum UserConnection
    {
        wifi = 0,
        three_g
    }
}
