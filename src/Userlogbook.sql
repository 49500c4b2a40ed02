CREATE TABLE Userlogbook (
    DataID   nvarchar(50),
    WorkType nvarchar(50),
    DataKey  nvarchar(20),
    DataCode nvarchar(50),
    UserId   nvarchar(450),
    UserName nvarchar(256),
    Remark   nvarchar(1000)
);
