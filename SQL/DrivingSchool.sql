-- SelriTor DrivingSchool 数据库结构 (SQL Server)
-- 学员信息
create table Students (
	studentid int identity(1,1) primary key,
	studentno varchar(50) not null default '',
	studentname nvarchar(50) not null default '',
	signupdate datetime null,
	cityarea nvarchar(20) not null default '',
	schoolid int not null default 0,
	cartype varchar(20) not null default '',
	studentpin varchar(50) not null default '',
	address nvarchar(200) not null default '',
	phone varchar(50) not null default '',
	postcode varchar(20) not null default '',
	ismoto bit not null default 0,
	motoenddate datetime null,
	juzhucode varchar(50) not null default '',
	introducer nvarchar(50) not null default '',
	xuefei nvarchar(50) not null default '',
	photopath nvarchar(200) not null default '',
	remark nvarchar(1000) not null default '',
	ispostto bit not null default 0
)
GO
-- 分校
create table Schools (
	schoolid int identity(1,1) primary key,
	schoolname nvarchar(50) not null default '',
	schoolmanager nvarchar(50) not null default ''
)
GO
-- 教练车
create table Cars (
	carid int identity(1,1) primary key,
	carno nvarchar(50) not null default '',
	yearcheckenddate datetime null,
	manager nvarchar(50) not null default '',
	managerpin varchar(50) not null default '',
	managerphone varchar(50) not null default '',
	manageraddress nvarchar(200) not null default '',
	remark nvarchar(1000) not null default ''
)
GO
-- 管理员及其权限
create table Members (
	memberid int identity(1,1) primary key,
	membername nvarchar(50) not null unique,
	memberpwd varchar(50) not null default '',
	jobname nvarchar(50) not null default '',
	isfobiden bit not null default 0,
	userstyle varchar(50) not null default '',
	addstudentinfo bit not null default 0,
	updatestudentinfo bit not null default 0,
	deletestudentinfo bit not null default 0,
	schoolmanage bit not null default 0,
	carmanage bit not null default 0,
	posttocheguan bit not null default 0,
	exammanage bit not null default 0,
	scoremanage bit not null default 0,
	financexf bit not null default 0,
	financekm1 bit not null default 0,
	financekm2 bit not null default 0,
	financekm3 bit not null default 0,
	financekm4 bit not null default 0,
	membermanage bit not null default 0
)
GO
-- 考试信息，日期为1970年起的秒数，0为未预约
create table Exams (
	studentid int primary key,
	studentname varchar(50) not null default '',
	km1times int not null default 0,
	km1date int not null default 0,
	km1score int not null default 0,
	km2times int not null default 0,
	km2date int not null default 0,
	km2score int not null default 0,
	km3times int not null default 0,
	km3date int not null default 0,
	km3score int not null default 0,
	km4times int not null default 0,
	km4date int not null default 0,
	km4score int not null default 0
)
GO
-- 财务主信息 paystatus 1应收 2应付
create table FinancePays (
	payid int identity(1,1) primary key,
	studentid int not null,
	xftotal int not null default 0,
	xfdebt int not null default 0,
	km1total int not null default 0,
	km1debt int not null default 0,
	km2total int not null default 0,
	km2debt int not null default 0,
	km3total int not null default 0,
	km3debt int not null default 0,
	km4total int not null default 0,
	km4debt int not null default 0,
	paystatus int not null default 0
)
GO
-- 财务明细 paystatus 1已收 2已付；kmstatus 0学费 1-4科目一至科目四
create table FinancePayLists (
	paylistid int identity(1,1) primary key,
	studentid int not null,
	payment int not null default 0,
	paydate datetime not null,
	paystatus int not null default 0,
	kmstatus int not null default 0
)
GO
-- 初始管理员 admin，密码 admin (MD5，首次登录时改存为加盐哈希)，拥有全部权限
insert into Members (membername, memberpwd, jobname, isfobiden, userstyle, addstudentinfo, updatestudentinfo, deletestudentinfo, schoolmanage, carmanage, posttocheguan, exammanage, scoremanage, financexf, financekm1, financekm2, financekm3, financekm4, membermanage)
values ('admin', '21232f297a57a5a743894a0e4a801fc3', N'系统管理员', 0, '', 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1)
GO
-- 通用分页存储过程：@strCondition 接在 where 1=1 之后，调用方以 and 开头
create procedure proc_listPage
	@tblName nvarchar(200),
	@fldName nvarchar(500) = '*',
	@pageSize int = 10,
	@page int = 1,
	@pageCount int = 1 output,
	@Counts int = 1 output,
	@fldSort nvarchar(200) = null,
	@Sort bit = 0,
	@strCondition nvarchar(1000) = null,
	@ID nvarchar(150),
	@Dist bit = 0
as
begin
	set nocount on
	declare @sql nvarchar(4000), @distinct nvarchar(10), @order nvarchar(400), @where nvarchar(1200)
	set @distinct = case when @Dist = 1 then 'distinct ' else '' end
	set @order = ' order by ' + isnull(nullif(@fldSort, ''), @ID) + case when @Sort = 1 then ' desc' else ' asc' end
	set @where = ' where 1=1 ' + isnull(@strCondition, '')
	set @sql = 'select @Counts = count(' + @distinct + @ID + ') from ' + @tblName + @where
	exec sp_executesql @sql, N'@Counts int output', @Counts output
	set @pageCount = case when @Counts = 0 then 0 else (@Counts + @pageSize - 1) / @pageSize end
	set @sql = 'select ' + @distinct + @fldName + ' from ' + @tblName + @where + @order
		+ ' offset ' + cast((@page - 1) * @pageSize as nvarchar(20)) + ' rows fetch next ' + cast(@pageSize as nvarchar(20)) + ' rows only'
	exec sp_executesql @sql
end
GO
