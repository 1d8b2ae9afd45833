-- The Users table that Mono's System.Web.Security.SqliteMembershipProvider queries.
CREATE TABLE Users (
    pId uniqueidentifier NOT NULL PRIMARY KEY,
    Username nvarchar(255) NOT NULL,
    ApplicationName nvarchar(255) NOT NULL,
    Email nvarchar(128) NULL,
    Comment nvarchar(255) NULL,
    Password nvarchar(128) NOT NULL,
    PasswordQuestion nvarchar(255) NULL,
    PasswordAnswer nvarchar(255) NULL,
    IsApproved bit NULL,
    LastActivityDate datetime NULL,
    LastLoginDate datetime NULL,
    LastPasswordChangedDate datetime NULL,
    CreationDate datetime NULL,
    IsLockedOut bit NULL,
    LastLockedOutDate datetime NULL,
    FailedPasswordAttemptCount int NULL,
    FailedPasswordAttemptWindowStart datetime NULL,
    FailedPasswordAnswerAttemptCount int NULL,
    FailedPasswordAnswerAttemptWindowStart datetime NULL,
    UNIQUE (Username, ApplicationName)
);
